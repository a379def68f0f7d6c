using System;
using System.ComponentModel;

namespace Zenleza.OC.OCMS.Localization
{
    /// <summary>
    /// A display name read from the resource set of the given type, as the property grid shows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public class LocalizedNameAttribute : DisplayNameAttribute
    {
        private readonly string _key;
        private readonly Type _resourceType;

        public LocalizedNameAttribute(string key, Type resourceType)
            : base(key)
        {
            _key = key;
            _resourceType = resourceType;
        }

        public override string DisplayName
        {
            get { return GetLocalizedName(_resourceType, _key); }
        }

        public static string GetLocalizedName(Type resourceType, string key)
        {
            return ResourceFacade.Instance.GetText(resourceType, key);
        }
    }
}
