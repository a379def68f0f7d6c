using System.Collections.Generic;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    public class ProjectVariablesGenerationData
    {        

        #region Constants
        /// <summary>
        /// Static, so this value is shared by all instances.
        /// </summary>
        public static readonly int DeafultUnboundedValue = 5;
        #endregion

        #region Public Members
        /// <summary>
        /// XPathLocationPath is an xpath expression used to select a node in a TrePar Xsd Instance file.
        /// It's human readable, is not xpath selectable.
        /// </summary>        
        public string XPathLocationPath;

        public Dictionary<string, string> ProjectVariablesDictionary;
        public int InstanceIndex;

        /// <summary>
        /// Exclude the RootElmentName from project variables search string path in the InstanceFile node that is parsed.
        /// </summary>
        public bool ExcludeElementInLocationPath;

        /// <summary>
        /// Includes the root element in the generated project variable instance, Note that true will only work for single root instance
        /// documents.
        /// </summary>
        public static bool IncludeRootElementInProjectVariable;
        #endregion

        #region Override ToString
        public override string ToString()
        {
            // The text for the dictionary is built separately so ToString does not throw when
            // ProjectVariablesDictionary is null.
            var projVarialesStr = ProjectVariablesDictionary != null
                                      ? string.Format(" contains: {0} entries.", ProjectVariablesDictionary.Count)
                                      : "is null";            
            return string.Format("The instance of: {0} has the data, XPathLocationPath:{1}, ProjectVariablesDictionary: {2} instance Index: {3}.", 
                this.GetType().Name, XPathLocationPath, projVarialesStr, InstanceIndex);
        }
        #endregion
    }
}
