/*
 * Wraps a Hashtable behind a read-only string indexer.
 */
using Zenleza.Data;

namespace Zenleza.DataExport
{
    public class UserData
    {
        #region Private attributes

        private System.Collections.Hashtable map = new System.Collections.Hashtable();

        #endregion

        #region Constructors and finalizers
        public UserData()
            : base()
        {
        }	// end constructor

        #endregion
        public object this[string variableName]
        {
            get
            {
                // Hashtable yields null for an absent name; a null name throws
                // ArgumentNullException.
                return map[variableName];
            }
        }
    }
}
