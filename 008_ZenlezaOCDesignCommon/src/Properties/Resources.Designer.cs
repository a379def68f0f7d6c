namespace Zenleza.OC.Design.Common.Properties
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
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Zenleza.OC.Design.Common.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		internal static string AttachedExternalResourceNotFoundExceptionDescription
		{
			get
			{
				return ResourceManager.GetString("AttachedExternalResourceNotFoundExceptionDescription", resourceCulture);
			}
		}
		
		internal static string AttachedExternalResourceNotFoundExceptionTitle
		{
			get
			{
				return ResourceManager.GetString("AttachedExternalResourceNotFoundExceptionTitle", resourceCulture);
			}
		}
		
		internal static string AttachedQuestionnaireNotFoundExceptionDescription
		{
			get
			{
				return ResourceManager.GetString("AttachedQuestionnaireNotFoundExceptionDescription", resourceCulture);
			}
		}
		
		internal static string AttachedQuestionnaireNotFoundExceptionTitle
		{
			get
			{
				return ResourceManager.GetString("AttachedQuestionnaireNotFoundExceptionTitle", resourceCulture);
			}
		}
		
		internal static string CouldNotFindManifestInXsnDescription
		{
			get
			{
				return ResourceManager.GetString("CouldNotFindManifestInXsnDescription", resourceCulture);
			}
		}
		
		internal static string CouldNotFindManifestInXsnTitle
		{
			get
			{
				return ResourceManager.GetString("CouldNotFindManifestInXsnTitle", resourceCulture);
			}
		}
		
		internal static string CouldNotFindRootSchemaInManifestDescription
		{
			get
			{
				return ResourceManager.GetString("CouldNotFindRootSchemaInManifestDescription", resourceCulture);
			}
		}
		
		internal static string CouldNotFindRootSchemaInManifestTitle
		{
			get
			{
				return ResourceManager.GetString("CouldNotFindRootSchemaInManifestTitle", resourceCulture);
			}
		}
		
		internal static string CouldNotFindSchemaInXsnDescription
		{
			get
			{
				return ResourceManager.GetString("CouldNotFindSchemaInXsnDescription", resourceCulture);
			}
		}
		
		internal static string CouldNotFindSchemaInXsnTitle
		{
			get
			{
				return ResourceManager.GetString("CouldNotFindSchemaInXsnTitle", resourceCulture);
			}
		}
		
		internal static string CouldNotOpenInfoPathInAdvanceWorkflowDesignerDescription
		{
			get
			{
				return ResourceManager.GetString("CouldNotOpenInfoPathInAdvanceWorkflowDesignerDescription", resourceCulture);
			}
		}
		
		internal static string CouldNotOpenInfoPathInAdvanceWorkflowDesignerTitle
		{
			get
			{
				return ResourceManager.GetString("CouldNotOpenInfoPathInAdvanceWorkflowDesignerTitle", resourceCulture);
			}
		}
		
		internal static string FileNotFoundDescription
		{
			get
			{
				return ResourceManager.GetString("FileNotFoundDescription", resourceCulture);
			}
		}
		
		internal static string FileNotFoundTitle
		{
			get
			{
				return ResourceManager.GetString("FileNotFoundTitle", resourceCulture);
			}
		}
		
		internal static string FormdataSelectorResourceInformationGroupHeader
		{
			get
			{
				return ResourceManager.GetString("FormdataSelectorResourceInformationGroupHeader", resourceCulture);
			}
		}
		
		internal static string FormdataSelectorSearchBoxLabelText
		{
			get
			{
				return ResourceManager.GetString("FormdataSelectorSearchBoxLabelText", resourceCulture);
			}
		}
		
		internal static string FormdataSelectorTitleMultiselect
		{
			get
			{
				return ResourceManager.GetString("FormdataSelectorTitleMultiselect", resourceCulture);
			}
		}
		
		internal static string FormdataSelectorTitleSingleselect
		{
			get
			{
				return ResourceManager.GetString("FormdataSelectorTitleSingleselect", resourceCulture);
			}
		}
		
		internal static string GeneralNetworkErrorDescription
		{
			get
			{
				return ResourceManager.GetString("GeneralNetworkErrorDescription", resourceCulture);
			}
		}
		
		internal static string GeneralNetworkErrorTitle
		{
			get
			{
				return ResourceManager.GetString("GeneralNetworkErrorTitle", resourceCulture);
			}
		}
		
		internal static string InfoPathSelectorResourceInformationGroupHeader
		{
			get
			{
				return ResourceManager.GetString("InfoPathSelectorResourceInformationGroupHeader", resourceCulture);
			}
		}
		
		internal static string InfoPathSelectorSearchBoxLabelText
		{
			get
			{
				return ResourceManager.GetString("InfoPathSelectorSearchBoxLabelText", resourceCulture);
			}
		}
		
		internal static string InfoPathSelectorTitleMultiselect
		{
			get
			{
				return ResourceManager.GetString("InfoPathSelectorTitleMultiselect", resourceCulture);
			}
		}
		
		internal static string InfoPathSelectorTitleSingleselect
		{
			get
			{
				return ResourceManager.GetString("InfoPathSelectorTitleSingleselect", resourceCulture);
			}
		}
		
		internal static string InterviewEditorTxt
		{
			get
			{
				return ResourceManager.GetString("InterviewEditorTxt", resourceCulture);
			}
		}
		
		internal static string InterviewSelectorResourceInformationGroupHeader
		{
			get
			{
				return ResourceManager.GetString("InterviewSelectorResourceInformationGroupHeader", resourceCulture);
			}
		}
		
		internal static string InterviewSelectorSearchBoxLabelText
		{
			get
			{
				return ResourceManager.GetString("InterviewSelectorSearchBoxLabelText", resourceCulture);
			}
		}
		
		internal static string InterviewSelectorTitleMultiselect
		{
			get
			{
				return ResourceManager.GetString("InterviewSelectorTitleMultiselect", resourceCulture);
			}
		}
		
		internal static string InterviewSelectorTitleSingleselect
		{
			get
			{
				return ResourceManager.GetString("InterviewSelectorTitleSingleselect", resourceCulture);
			}
		}
		
		internal static string InvalidPathSpecifiedDescription
		{
			get
			{
				return ResourceManager.GetString("InvalidPathSpecifiedDescription", resourceCulture);
			}
		}
		
		internal static string InvalidPathSpecifiedTitle
		{
			get
			{
				return ResourceManager.GetString("InvalidPathSpecifiedTitle", resourceCulture);
			}
		}
		
		internal static string InvalidProjectDescription
		{
			get
			{
				return ResourceManager.GetString("InvalidProjectDescription", resourceCulture);
			}
		}
		
		internal static string InvalidProjectTitle
		{
			get
			{
				return ResourceManager.GetString("InvalidProjectTitle", resourceCulture);
			}
		}
		
		internal static string InvalidProjectVariableDescription
		{
			get
			{
				return ResourceManager.GetString("InvalidProjectVariableDescription", resourceCulture);
			}
		}
		
		internal static string InvalidProjectVariableTitle
		{
			get
			{
				return ResourceManager.GetString("InvalidProjectVariableTitle", resourceCulture);
			}
		}
		
		internal static string InvalidQuestionnaireDescription
		{
			get
			{
				return ResourceManager.GetString("InvalidQuestionnaireDescription", resourceCulture);
			}
		}
		
		internal static string InvalidQuestionnaireTitle
		{
			get
			{
				return ResourceManager.GetString("InvalidQuestionnaireTitle", resourceCulture);
			}
		}
		
		internal static string InvalidServerSpecifiedErrorDescription
		{
			get
			{
				return ResourceManager.GetString("InvalidServerSpecifiedErrorDescription", resourceCulture);
			}
		}
		
		internal static string InvalidServerSpecifiedErrorTitle
		{
			get
			{
				return ResourceManager.GetString("InvalidServerSpecifiedErrorTitle", resourceCulture);
			}
		}
		
		internal static string IOOperationFailedDescription
		{
			get
			{
				return ResourceManager.GetString("IOOperationFailedDescription", resourceCulture);
			}
		}
		
		internal static string IOOperationFailedTitle
		{
			get
			{
				return ResourceManager.GetString("IOOperationFailedTitle", resourceCulture);
			}
		}
		
		internal static string NetworkTimeoutErrorDescription
		{
			get
			{
				return ResourceManager.GetString("NetworkTimeoutErrorDescription", resourceCulture);
			}
		}
		
		internal static string NetworkTimeoutErrorTitle
		{
			get
			{
				return ResourceManager.GetString("NetworkTimeoutErrorTitle", resourceCulture);
			}
		}
		
		internal static string NonProjectBuilderProjectExceptionDescription
		{
			get
			{
				return ResourceManager.GetString("NonProjectBuilderProjectExceptionDescription", resourceCulture);
			}
		}
		
		internal static string NonProjectBuilderProjectExceptionTitle
		{
			get
			{
				return ResourceManager.GetString("NonProjectBuilderProjectExceptionTitle", resourceCulture);
			}
		}
		
		internal static string OnlineConsultantLoginProblemDescription
		{
			get
			{
				return ResourceManager.GetString("OnlineConsultantLoginProblemDescription", resourceCulture);
			}
		}
		
		internal static string OnlineConsultantLoginProblemTitle
		{
			get
			{
				return ResourceManager.GetString("OnlineConsultantLoginProblemTitle", resourceCulture);
			}
		}
		
		internal static string ProjectBuilderTxt
		{
			get
			{
				return ResourceManager.GetString("ProjectBuilderTxt", resourceCulture);
			}
		}
		
		internal static string ProjectNotFoundDescription
		{
			get
			{
				return ResourceManager.GetString("ProjectNotFoundDescription", resourceCulture);
			}
		}
		
		internal static string ProjectNotFoundTitle
		{
			get
			{
				return ResourceManager.GetString("ProjectNotFoundTitle", resourceCulture);
			}
		}
		
		internal static string ProjectSelectorResourceInformationGroupHeader
		{
			get
			{
				return ResourceManager.GetString("ProjectSelectorResourceInformationGroupHeader", resourceCulture);
			}
		}
		
		internal static string ProjectSelectorSearchBoxLabelText
		{
			get
			{
				return ResourceManager.GetString("ProjectSelectorSearchBoxLabelText", resourceCulture);
			}
		}
		
		internal static string ProjectSelectorTitleMultiselect
		{
			get
			{
				return ResourceManager.GetString("ProjectSelectorTitleMultiselect", resourceCulture);
			}
		}
		
		internal static string ProjectSelectorTitleSingleselect
		{
			get
			{
				return ResourceManager.GetString("ProjectSelectorTitleSingleselect", resourceCulture);
			}
		}
		
		internal static string PropertiesOnlineWebHelp
		{
			get
			{
				return ResourceManager.GetString("PropertiesOnlineWebHelp", resourceCulture);
			}
		}
		
		internal static string QuestionnaireEditorTxt
		{
			get
			{
				return ResourceManager.GetString("QuestionnaireEditorTxt", resourceCulture);
			}
		}
		
		internal static string QuestionnaireNotFoundDescription
		{
			get
			{
				return ResourceManager.GetString("QuestionnaireNotFoundDescription", resourceCulture);
			}
		}
		
		internal static string QuestionnaireNotFoundTitle
		{
			get
			{
				return ResourceManager.GetString("QuestionnaireNotFoundTitle", resourceCulture);
			}
		}
		
		internal static string ScriptNotFoundDescription
		{
			get
			{
				return ResourceManager.GetString("ScriptNotFoundDescription", resourceCulture);
			}
		}
		
		internal static string ScriptNotFoundTitle
		{
			get
			{
				return ResourceManager.GetString("ScriptNotFoundTitle", resourceCulture);
			}
		}
		
		internal static string ScriptSelectorResourceInformationGroupHeader
		{
			get
			{
				return ResourceManager.GetString("ScriptSelectorResourceInformationGroupHeader", resourceCulture);
			}
		}
		
		internal static string ScriptSelectorSearchBoxLabelText
		{
			get
			{
				return ResourceManager.GetString("ScriptSelectorSearchBoxLabelText", resourceCulture);
			}
		}
		
		internal static string ScriptSelectorTitleMultiselect
		{
			get
			{
				return ResourceManager.GetString("ScriptSelectorTitleMultiselect", resourceCulture);
			}
		}
		
		internal static string ScriptSelectorTitleSingleselect
		{
			get
			{
				return ResourceManager.GetString("ScriptSelectorTitleSingleselect", resourceCulture);
			}
		}
		
		internal static string SecurityProblemDescription
		{
			get
			{
				return ResourceManager.GetString("SecurityProblemDescription", resourceCulture);
			}
		}
		
		internal static string SecurityProblemTitle
		{
			get
			{
				return ResourceManager.GetString("SecurityProblemTitle", resourceCulture);
			}
		}
		
		internal static string ServerConfigurationNotFoundDescription
		{
			get
			{
				return ResourceManager.GetString("ServerConfigurationNotFoundDescription", resourceCulture);
			}
		}
		
		internal static string ServerConfigurationNotFoundTitle
		{
			get
			{
				return ResourceManager.GetString("ServerConfigurationNotFoundTitle", resourceCulture);
			}
		}
		
		internal static string TemplateErrorDescription
		{
			get
			{
				return ResourceManager.GetString("TemplateErrorDescription", resourceCulture);
			}
		}
		
		internal static string TemplateErrorTitle
		{
			get
			{
				return ResourceManager.GetString("TemplateErrorTitle", resourceCulture);
			}
		}
		
		internal static string TooManyFormsDescription
		{
			get
			{
				return ResourceManager.GetString("TooManyFormsDescription", resourceCulture);
			}
		}
		
		internal static string TooManyFormsTitle
		{
			get
			{
				return ResourceManager.GetString("TooManyFormsTitle", resourceCulture);
			}
		}
		
		internal static string UnauthorizedAccessExceptionDescription
		{
			get
			{
				return ResourceManager.GetString("UnauthorizedAccessExceptionDescription", resourceCulture);
			}
		}
		
		internal static string UnauthorizedAccessExceptionTitle
		{
			get
			{
				return ResourceManager.GetString("UnauthorizedAccessExceptionTitle", resourceCulture);
			}
		}
		
		internal static string UnspecifiedErrorDescription
		{
			get
			{
				return ResourceManager.GetString("UnspecifiedErrorDescription", resourceCulture);
			}
		}
		
		internal static string UnspecifiedErrorTitle
		{
			get
			{
				return ResourceManager.GetString("UnspecifiedErrorTitle", resourceCulture);
			}
		}
		
		internal static string UnsupportedFormdataExceptionDescription
		{
			get
			{
				return ResourceManager.GetString("UnsupportedFormdataExceptionDescription", resourceCulture);
			}
		}
		
		internal static string UnsupportedFormdataExceptionTitle
		{
			get
			{
				return ResourceManager.GetString("UnsupportedFormdataExceptionTitle", resourceCulture);
			}
		}
		
		internal static string WorkflowDesignerTxt
		{
			get
			{
				return ResourceManager.GetString("WorkflowDesignerTxt", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap EditNote
		{
			get
			{
				object obj = ResourceManager.GetObject("EditNote", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap EditNoteTrans
		{
			get
			{
				object obj = ResourceManager.GetObject("EditNoteTrans", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ViewNote
		{
			get
			{
				object obj = ResourceManager.GetObject("ViewNote", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ViewNoteTrans
		{
			get
			{
				object obj = ResourceManager.GetObject("ViewNoteTrans", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
