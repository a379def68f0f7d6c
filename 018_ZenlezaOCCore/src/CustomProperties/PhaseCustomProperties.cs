/*
 * Phase-level custom properties, holding only the ShowPhase flag.
 */
namespace Zenleza.OC.Core.CustomProperties {
    /// <summary>
    /// Contains properties unique to a Phase.
    /// </summary>
    public class PhaseCustomProperties : CustomProperties {
        #region Constructors
        public PhaseCustomProperties(string Definition) : base(Definition) {}
        public PhaseCustomProperties(CustomProperties Definition) : base(Definition) {}
        public PhaseCustomProperties() {}
        #endregion

        #region Public Properties
        public bool ShowPhase {
            // Reads true unless the stored value is exactly "false", so a missing value or "False"
            // reads true. The setter writes "true" or "false".
            get { return (bool.FalseString.ToLower() != GetCustomProperty("showphase").Value); }
            set { GetCustomProperty("showphase").Value = value.ToString().ToLower(); }
        }
        #endregion
    }
}
