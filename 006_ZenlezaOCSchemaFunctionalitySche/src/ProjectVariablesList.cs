using System;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    public class ProjectVariablesList
    {

        #region Fields

        /// <summary>
        /// Project variables list 
        /// </summary>
        private readonly string[] _projVarArray; 

        /// <summary>
        /// Replacement mode used when replacing variables with values
        /// </summary>
        private readonly StringComparison _projectVariableComparison = StringComparison.InvariantCultureIgnoreCase;
        #endregion

        #region Constructor

        /// <summary>
        /// The array is kept as given, not copied, so later changes by the caller show up in
        /// lookups; a null array makes ContainsStartingPart throw.
        /// </summary>
        public ProjectVariablesList(string[] projVarArray, StringComparison projectVariableComparison)
        {
            this._projVarArray = projVarArray;
            this._projectVariableComparison = projectVariableComparison;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Method tests if this project variable lists has a variable whitch starts with 
        /// a substring from project variable of parent node (Foo.Name.test) 
        /// </summary>
        /// <param name="projVar"></param>
        /// <returns></returns>
        public bool ContainsStartingPart(string projVar)
        {
            // Linear scan: the cost grows with the number of variables on every call.
            for (int i = 0; i < _projVarArray.Length; i++)
            {
                // The check is a prefix test only, so "Foo.Na" also matches "Foo.Name.test"; an
                // empty projVar matches any entry.
                if (_projVarArray[i].StartsWith(projVar, this._projectVariableComparison))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
