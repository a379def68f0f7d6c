/*
 * Adds two data resources, static and dynamic, to a named entity and forwards each resource's
 * OnChange as a PropertyChanged for StaticData or DynamicData. After Init or InitNew, both
 * resources are non-null.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using Zenleza.OC.Shared;


namespace Zenleza.OC.Core
{
    public abstract class DataEntity : NamedEntity, IDataEntity
    {
        private IDataRessource _dynamicData;
        private IDataRessource _staticData;

        public IDataRessource StaticData
        {
            get
            {
                return _staticData;
            }
            set
            {
                // Unsubscribing from the replaced resource keeps its later changes from still
                // being reported by this entity.
                if (_staticData != null)
                    _staticData.OnChange -= OnStaticDataChanged;
                _staticData = value;
                if (_staticData != null)
                    _staticData.OnChange += OnStaticDataChanged;
            }
        }

        public IDataRessource DynamicData
        {
            get
            {
                return _dynamicData;
            }
            set
            {
                if (_dynamicData != null)
                    _dynamicData.OnChange -= OnDynamicDataChanged;
                _dynamicData = value;
                if (_dynamicData != null)
                    _dynamicData.OnChange += OnDynamicDataChanged;
            }
        }

        public void Init(string name, string text, string description, IDataRessource staticData, IDataRessource dynamicData)
        {
            // The name fields are set without notifications, while the resources go through the
            // property setters so their change events get subscribed. A null argument becomes an
            // empty resource backed by a new dictionary.
            Init(name, text, description);
            StaticData = staticData ?? new StaticDataRessource(new System.Collections.Generic.Dictionary<string, string>());
            DynamicData = dynamicData ?? new DynamicDataRessource(new System.Collections.Generic.Dictionary<string, string>());
        }

        protected void InitNew()
        {
            base.InitNew();
            StaticData = new StaticDataRessource(new System.Collections.Generic.Dictionary<string, string>());
            DynamicData = new DynamicDataRessource(new System.Collections.Generic.Dictionary<string, string>());
        }

        private void OnStaticDataChanged(object sender, EventArgs e)
        {
            // This goes through Entity.OnPropertyChanged, so OnChange listeners also hear of the
            // resource change.
            OnPropertyChanged(new PropertyChangedEventArgs("StaticData"));
        }

        private void OnDynamicDataChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("DynamicData"));
        }
    }
}
