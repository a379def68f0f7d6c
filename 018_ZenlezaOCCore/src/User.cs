using System;
using System.Collections.Generic;
using System.ComponentModel;

using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Core
{
    ///<summary>
    /// Represents a user in the OC system.
    ///</summary>
    public class User : Entity, IOCUser, IEntity
    {
        private string _loginID;
        private IDictionary<string, string> _variablesDictionary;
        private string _variablesXml;

        internal long? NameId { get; set; }

		#region Public Methods

        /// <summary>
        /// The change monitor subscribes to PropertyChanged, so it must be created before any
        /// property is set.
        /// </summary>
        public void Init(long? id, string loginID, string variablesXml)
		{
			_loginID = loginID;
			_variablesXml = variablesXml;
			ChangeMonitor = new UserChangeMonitor(this);
			InitID(id);
		}

		#endregion Public Methods
        #region Public Properties

        ///<summary> Gets the login id of the user. Null if the user does not exist. </summary>
        ///<value> Gets the login id of the user </value>
        public string LoginID
        {
            get { return _loginID; }
        }

        /// <summary>
        /// Gets or sets the serialized user variables.
        /// </summary>
        public string VariablesXml
        {
            // Once Variables has been read, the XML is rebuilt from the dictionary on every get. A
            // change is raised only when the text differs.
            get
            {
                if(_variablesDictionary != null)
                {
                    var generatedXml = VariablesHelper.GetVariableXml(_variablesDictionary).InnerXml;

                    if(generatedXml != _variablesXml)
                    {
                        _variablesXml = generatedXml;
                        OnPropertyChanged(new PropertyChangedEventArgs("VariablesXml"));
                    }
                }

                return _variablesXml;
            }
            set 
            {
                // The cached dictionary is dropped so that the next Variables read parses the new
                // XML.
                _variablesDictionary = null;
                _variablesXml = value;
                OnPropertyChanged(new PropertyChangedEventArgs("VariablesXml"));
            }
        }

        /// <summary>
        /// Gets the XML dictionary of user variables.
        /// </summary>
        public IDictionary<string, string> Variables
        {
            get
            {
                // Parsed on first access. Edits to the returned dictionary become visible through
                // VariablesXml.
                if(_variablesDictionary == null)
                {
                    _variablesDictionary = VariablesHelper.GetVariableDictionary(_variablesXml);
                }

                return _variablesDictionary;
            }
        }

		[Obsolete("Obsolete for some reason.")]
		public override object ID
		{
			get { return NameId; }
		}

        #endregion public Properties

		public void InitID(long? id)
		{
			NameId = id;
		}
	}
}
