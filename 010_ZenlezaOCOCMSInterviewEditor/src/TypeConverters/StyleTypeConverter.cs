using System.Collections.Generic;
using System.ComponentModel;
using Zenleza.OC.OCMS.InterviewEditor.Facades;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Offers the class names of the current style sheet (the styles toolbar's) for a Styles
    /// property; any other text may still be typed.
    /// </summary>
    public class StyleTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> names = new List<string>();
            foreach (Style style in StylesFacade.Instance.Styles)
            {
                names.Add(style.Name);
            }
            return new StandardValuesCollection(names);
        }
    }
}
