using System;
using System.ComponentModel;

namespace Zenleza.OC.OCMS.Localization
{
    /// <summary>
    /// A description read from the resource set of the given type, as the property grid shows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _key;
        private readonly Type _resourceType;

        public LocalizedDescriptionAttribute(string key, Type resourceType)
            : base(key)
        {
            _key = key;
            _resourceType = resourceType;
        }

        public override string Description
        {
            get { return GetLocalizedDescription(_resourceType, _key); }
        }

        public static string GetLocalizedDescription(Type resourceType, string key)
        {
            return ResourceFacade.Instance.GetText(resourceType, key);
        }
    }
}
