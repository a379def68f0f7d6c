using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Localization {
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class WorkflowGeneratorTexts {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal WorkflowGeneratorTexts() {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    var manager = new ResourceManager("Zenleza.OC.Design.Interview.Business.Conversion.Localization.WorkflowGeneratorTexts", typeof(WorkflowGeneratorTexts).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string InvitationFor {
            get { return ResourceManager.GetString("InvitationFor", resourceCulture); }
        }

        internal static string Signing {
            get { return ResourceManager.GetString("Signing", resourceCulture); }
        }

        internal static string Welcome {
            get { return ResourceManager.GetString("Welcome", resourceCulture); }
        }
    }
}
