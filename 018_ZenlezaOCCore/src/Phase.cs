#region

using Zenleza.OC.Shared;

#endregion

namespace Zenleza.OC.Core
{
    /// <summary>
    /// A project phase item, whose child items are ActivitySets.
    /// </summary>
    public class Phase : ItemBase
    {
        #region Constructors

        /// <summary>
        /// Create new Phase.
        /// </summary>
        public Phase()
            : base()
        {
        }

        /// <summary>
        /// Create new Phase based on executionContext.
        /// </summary>
        public Phase(IOcExecutionContext executionContext)
            : base(executionContext)
        {
        }

        /// <summary>
        /// This constructor should only be used by the interview runtime!
        /// </summary>
        /// <param name="executionContext">The execution context.</param>
        /// <param name="autoCloseIfPossible">If set to <c>true</c> auto close if possible.</param>
        internal Phase(IOcExecutionContext executionContext, bool? autoCloseIfPossible)
            : base(executionContext, autoCloseIfPossible)
        {
        }

        #endregion

        #region Properties

        public override string ClassName
        {
            // This fixed name is what identifies the item type, so changing it affects anything
            // that matches on ClassName.
            get { return "Core.Compatibility.Phase"; }
        }

        #endregion

        #region Methods

        internal override ItemBase NewChildItem()
        {
            return new ActivitySet(_executionContext);
        }

        #endregion
    }
}
