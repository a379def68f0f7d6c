/*
 * Exposes the rows of the system parameter table as a string-keyed dictionary, read and written
 * through the connection of the given provider. Both in-memory caches, _sysParams with
 * descriptions and _parameters with values only, are filled together on first use and replaced by
 * Reload. Lookups through the indexer fall back to app settings and then to
 * Globals.ServerParameters, while Count, Keys, Values and enumeration cover only the loaded rows.
 * Writes accept only strings and update the cache and the database row at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Linq;
using System.Linq;

using Zenleza.OC.Core.Builders.dbml;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    public class OCServerParameters : IDictionary, IOcServerParameters
    {
        private readonly IDbConnectionProvider _connectionProvider;
        /// <summary>
        /// Maps each name to its full parameter including the description; null until
        /// LoadParameters runs.
        /// </summary>
        private Dictionary<string, OCServerParameter> _sysParams;
        private Hashtable _parameters;

        public OCServerParameters(IDbConnectionProvider connectionProvider)
        {
            _connectionProvider = connectionProvider;
        }

        /// <summary>
        /// Unlike the indexer, there is no fallback to app settings or Globals, so a name missing
        /// from the loaded rows throws. Keys use the default ordinal comparer, so Foo and foo are
        /// different names.
        /// </summary>
        public OCServerParameter GetParameter(string name)
        {
            if (_sysParams == null)
            {
                LoadParameters();
            }
            if (_sysParams.ContainsKey(name))
            {
                return _sysParams[name];
            }
            throw new OCServerParameterException("The parameter '" + name + "' was not found. Please note that name is case sensitive");
        }

        public void SetParameter(string name, string value, string description)
        {
            SetParameter(new OCServerParameter(name, value, description));
        }

        public void SetParameter(OCServerParameter param)
        {
            if (_sysParams == null)
            {
                LoadParameters();
            }
            // The cache is updated after the indexer and before the final database write. The indexer setter also writes, with
            // an empty description, so the row is saved twice, and the second save with the real
            // description wins.
            this[param.Name] = param.Value;
            _sysParams[param.Name] = param;
            AddParameterToDatabase(param.Name, param.Value,
                                   param.Description);
        }

        #region IDictionary
        /// <summary>
        /// Gets all the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        private Hashtable Parameters
        {
            get
            {
                if (_parameters == null)
                {
                    LoadParameters();
                }
                return _parameters;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return Parameters.GetEnumerator();
        }

        // indexer
        /// <summary>
        /// Gets a specified parameter.
        /// </summary>
        /// <param name="key">The Parameter.</param>
        /// <value></value>
        public object this[object key]
        {
            get
            {
                // A key whose stored value is null falls through like an absent key. Example: a
                // key missing from the table but present in app settings returns the app setting;
                // missing from both, the Globals value; missing everywhere, null. A non-string key
                // not found in the table throws InvalidCastException at the cast.
                object ret = Parameters[key];
                if (ret == null)
                {
                    ret = ConfigurationManager.AppSettings[((string)key)];
                }
                if (ret == null)
                {
                    if (Globals.ServerParameters.ContainsKey((string)key))
                    {
                        ret = Globals.ServerParameters[(string)key];
                    }
                }
                return ret;
            }
            set
            {
                // Only strings are accepted, since the value is stored as text in the database;
                // a null value could not be loaded back as a parameter.
                if (value is string)
                {
                    // Reading Parameters first loads both caches, so _sysParams is non-null on the
                    // next line. Setting a key this way replaces any description it had with an
                    // empty one, in the cache and in the row.
                    Parameters[key] = value;
                    _sysParams[(string)key] = new OCServerParameter((string)key, (string)value, "");
                    AddParameterToDatabase((string)key, (string)value, "");
                }
                else
                {
                    throw new OCException("Error setting parameter. Parameter value must be a string");
                }
            }
        }

        /// <summary>
        /// Removes the specified param.
        /// </summary>
        /// <param name="key">The Param.</param>
        public void Remove(object key)
        {
            // Only the in-memory value table changes here; _sysParams and the database row are
            // left as they are. A key known only from app settings or Globals throws the first
            // message.
            if (Parameters.Contains(key))
            {
                Parameters.Remove(key);
            }
            else
            {
                if (Contains(key))
                {
                    throw new InvalidOperationException("Trying to remnove a parameter which exists only in the immutable store.");
                }
                throw new InvalidOperationException("Trying to remnove a parameter which does not exist in the store.");
            }
        }

        /// <summary>
        /// Checks if the parameters contain the key.
        /// </summary>
        /// <param name="key">The Key.</param>
        /// <returns><code>True</code> if found, otherwise <code>false</code>.</returns>
        public bool Contains(object key)
        {
            // True when any of the three sources yields a non-null value, so a key present only in
            // app settings counts.
            return !(this[key]==null)?true:false;
        }

        //other members
        public void Clear()
        {
            throw new OCException("Removal of all server parameters is not allowed.");
        }

        /// <summary>
        /// Gets an ICollection object containing the values in the Hashtable.
        ///  </summary>
        /// <value></value>
        /// <returns>An ICollection object containing the values in the Hashtable.</returns>
        public ICollection Values
        {
            get
            {
                return Parameters.Values;
            }
        }

        /// <summary>
        /// Adds the specified Key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(object key, object value)
        {
            // Goes through the indexer setter, so an existing key is overwritten instead of
            // raising a duplicate-key error, and a non-string value throws OCException.
            this[key] = value;
        }

        public ICollection Keys
        {
            get
            {
                return Parameters.Keys;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return Parameters.IsSynchronized;
            }
        }

        public int Count
        {
            get
            {
                return Parameters.Count;
            }
        }

        public void CopyTo(Array array, int index)
        {
            Parameters.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get
            {
                return Parameters.SyncRoot;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Parameters.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Gets the parameters from database.
        /// </summary>
        private void LoadParameters()
        {
            // The lock on this instance makes concurrent loads run one at a time; each load builds
            // a new _sysParams and then a new _parameters from it. Two rows with the same name
            // would make Add throw.
            lock (this)
            {
                _sysParams = new Dictionary<string, OCServerParameter>();
                using (var context = new SystemParametersDataContext(_connectionProvider.GetConnection()))
                {
                    foreach (System_ParameterGetAllResult sys_parameter in context.System_ParameterGetAll())
                    {
                        var param = new OCServerParameter(sys_parameter.Parameter_Name, sys_parameter.Parameter_Value, sys_parameter.Parameter_Description);
                        _sysParams.Add(param.Name, param);
                    }
                }
                // The value table is derived from _sysParams, so after a load both caches hold the
                // same names.
                LoadParametersOld();
            }
        }

        private void LoadParametersOld()
        {
            _parameters = new Hashtable();
            foreach (var op in _sysParams)
            {
                _parameters.Add(op.Value.Name, op.Value.Value);
            }
        }

        private void AddParameterToDatabase(string name, string value, string description)
        {
            // Upserts by name with a new data context per call; SingleOrDefault throws if several
            // rows share the name, and SubmitChanges writes the insert or update immediately.
            using (var context = new SystemParametersDataContext(_connectionProvider.GetConnection()))
            {
                var param = context.System_Parameters.SingleOrDefault(sp => sp.Parameter_Name == name);
                if (param == null)
                {
                    param = new System_Parameter
                    {
                        Parameter_Name = name,
                        Parameter_Value = value,
                        Parameter_Description = description
                    };
                    context.System_Parameters.InsertOnSubmit(param);
                }
                else
                {
                    param.Parameter_Name = name;
                    param.Parameter_Value = value;
                    param.Parameter_Description = description;
                }
                context.SubmitChanges();
            }
        }

        public void Reload()
        {
            // LoadParameters rebuilds both caches from the database, so keys removed through
            // Remove reappear if their rows still exist.
            this._parameters = null;
            this.LoadParameters();
        }
    }
}
