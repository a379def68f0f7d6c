using System.ComponentModel;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Providers;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// Offers the namespace prefixes known for the questionnaire's server (or the built-in list)
    /// as the values of its form data target namespace; other text may be typed in.
    /// </summary>
    public class QuestionnaireFormDataNamespaceTypeConverter : StringConverter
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
            INamespaceProvider provider = NamespaceProviderFactory.Instance.GetDefault();
            var rootnode = context == null ? null : context.Instance as IRootnode;
            var environment = rootnode == null ? null : rootnode.GetContentEnvironment() as OcRuntimeContentEnvironment;
            if (environment != null)
            {
                provider = NamespaceProviderFactory.Instance.Get(environment);
            }
            return new StandardValuesCollection(provider.GetNamespaceInfoList().Select(info => info.RootNamespacePrefix).ToArray());
        }
    }
}
