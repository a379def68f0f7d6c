namespace Zenleza.OC.OCMS.InterviewEditor.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new System.Resources.ResourceManager("Zenleza.OC.OCMS.InterviewEditor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string FormDataGenerationSuccededText
        {
            get { return ResourceManager.GetString("FormDataGenerationSuccededText", resourceCulture); }
        }

        internal static string FormDataGenerationSuccededTitle
        {
            get { return ResourceManager.GetString("FormDataGenerationSuccededTitle", resourceCulture); }
        }

        internal static string LayoutEditorWindowTitle
        {
            get { return ResourceManager.GetString("LayoutEditorWindowTitle", resourceCulture); }
        }

        internal static string OldFormConvertionText
        {
            get { return ResourceManager.GetString("OldFormConvertionText", resourceCulture); }
        }

        internal static string OldFormConvertionTitle
        {
            get { return ResourceManager.GetString("OldFormConvertionTitle", resourceCulture); }
        }

        internal static string OpenFormFilter
        {
            get { return ResourceManager.GetString("OpenFormFilter", resourceCulture); }
        }

        internal static string OptionsPageTitle
        {
            get { return ResourceManager.GetString("OptionsPageTitle", resourceCulture); }
        }

        internal static string OverwriteOnServerText
        {
            get { return ResourceManager.GetString("OverwriteOnServerText", resourceCulture); }
        }

        internal static string PublishSuccededText
        {
            get { return ResourceManager.GetString("PublishSuccededText", resourceCulture); }
        }

        internal static string PublishSuccededTitle
        {
            get { return ResourceManager.GetString("PublishSuccededTitle", resourceCulture); }
        }

        internal static string SaveDialogInstructions
        {
            get { return ResourceManager.GetString("SaveDialogInstructions", resourceCulture); }
        }

        internal static string SaveDialogTitle
        {
            get { return ResourceManager.GetString("SaveDialogTitle", resourceCulture); }
        }

        internal static string SaveToFileDialogTitle
        {
            get { return ResourceManager.GetString("SaveToFileDialogTitle", resourceCulture); }
        }

        internal static string SaveToFileFilter
        {
            get { return ResourceManager.GetString("SaveToFileFilter", resourceCulture); }
        }

        internal static string ScriptEditorWindowTitle
        {
            get { return ResourceManager.GetString("ScriptEditorWindowTitle", resourceCulture); }
        }

        internal static string TaskListWindowTitle
        {
            get { return ResourceManager.GetString("TaskListWindowTitle", resourceCulture); }
        }

        internal static string TextEditorText
        {
            get { return ResourceManager.GetString("TextEditorText", resourceCulture); }
        }

        internal static string ToolBoxWindowTitle
        {
            get { return ResourceManager.GetString("ToolBoxWindowTitle", resourceCulture); }
        }

        internal static string WorkflowGenerationSuccededText
        {
            get { return ResourceManager.GetString("WorkflowGenerationSuccededText", resourceCulture); }
        }

        internal static string WorkflowGenerationSuccededTitle
        {
            get { return ResourceManager.GetString("WorkflowGenerationSuccededTitle", resourceCulture); }
        }

        internal static string XmlEditorEditorGroupControlText
        {
            get { return ResourceManager.GetString("XmlEditorEditorGroupControlText", resourceCulture); }
        }

        internal static string XmlEditorErrorsGroupControlText
        {
            get { return ResourceManager.GetString("XmlEditorErrorsGroupControlText", resourceCulture); }
        }

        internal static string XmlEditorText
        {
            get { return ResourceManager.GetString("XmlEditorText", resourceCulture); }
        }

        internal static string XmlEditorValidateButtonText
        {
            get { return ResourceManager.GetString("XmlEditorValidateButtonText", resourceCulture); }
        }

        internal static System.Drawing.Bitmap undo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("undo", resourceCulture); }
        }

        internal static System.Drawing.Bitmap redo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("redo", resourceCulture); }
        }

        internal static System.Drawing.Bitmap cut
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cut", resourceCulture); }
        }

        internal static System.Drawing.Bitmap copy
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("copy", resourceCulture); }
        }

        internal static System.Drawing.Bitmap paste
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("paste", resourceCulture); }
        }

        internal static System.Drawing.Bitmap disk_blue
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("disk_blue", resourceCulture); }
        }

        internal static System.Drawing.Bitmap save_as
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("save_as", resourceCulture); }
        }

        internal static System.Drawing.Bitmap nav_up_blue
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("nav_up_blue", resourceCulture); }
        }

        internal static System.Drawing.Bitmap nav_down_blue
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("nav_down_blue", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Success
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Success", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Error
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Error", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Warning
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Warning", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Blank
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Blank", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Open
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Open", resourceCulture); }
        }
    }
}
