using System;
using System.ComponentModel;

namespace Zenleza.OC.OCMS.Localization
{
    /// <summary>
    /// A property grid category whose name is read from the Categories resource set.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string key)
            : base(key)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return ResourceFacade.Instance.GetText(ResourceNames.Categories, value);
        }
    }
}
