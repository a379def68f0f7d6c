namespace Zenleza.OC.OCMS.ProjectBuilder.Properties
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
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Zenleza.OC.OCMS.ProjectBuilder.Properties.Resources", typeof(Resources).Assembly);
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
		
		internal static string AddButtontText
		{
			get
			{
				return ResourceManager.GetString("AddButtontText", resourceCulture);
			}
		}
		
		internal static string BuilderProject
		{
			get
			{
				return ResourceManager.GetString("BuilderProject", resourceCulture);
			}
		}
		
		internal static string ExitConfirmation
		{
			get
			{
				return ResourceManager.GetString("ExitConfirmation", resourceCulture);
			}
		}
		
		internal static string ExportIsDone
		{
			get
			{
				return ResourceManager.GetString("ExportIsDone", resourceCulture);
			}
		}
		
		internal static string GetNewInvitationActivityId
		{
			get
			{
				return ResourceManager.GetString("GetNewInvitationActivityId", resourceCulture);
			}
		}
		
		internal static string GetNewInvitationActivityText
		{
			get
			{
				return ResourceManager.GetString("GetNewInvitationActivityText", resourceCulture);
			}
		}
		
		internal static string IncompatibleFormat
		{
			get
			{
				return ResourceManager.GetString("IncompatibleFormat", resourceCulture);
			}
		}
		
		internal static string IncompatibleMessage
		{
			get
			{
				return ResourceManager.GetString("IncompatibleMessage", resourceCulture);
			}
		}
		
		internal static string MenuCollapse
		{
			get
			{
				return ResourceManager.GetString("MenuCollapse", resourceCulture);
			}
		}
		
		internal static string MenuCollapseAll
		{
			get
			{
				return ResourceManager.GetString("MenuCollapseAll", resourceCulture);
			}
		}
		
		internal static string MenuExpand
		{
			get
			{
				return ResourceManager.GetString("MenuExpand", resourceCulture);
			}
		}
		
		internal static string MenuExpandAll
		{
			get
			{
				return ResourceManager.GetString("MenuExpandAll", resourceCulture);
			}
		}
		
		internal static string NewActivityId
		{
			get
			{
				return ResourceManager.GetString("NewActivityId", resourceCulture);
			}
		}
		
		internal static string NewActivityIdDataSubmit
		{
			get
			{
				return ResourceManager.GetString("NewActivityIdDataSubmit", resourceCulture);
			}
		}
		
		internal static string NewActivityIdInfoPath
		{
			get
			{
				return ResourceManager.GetString("NewActivityIdInfoPath", resourceCulture);
			}
		}
		
		internal static string NewActivityText
		{
			get
			{
				return ResourceManager.GetString("NewActivityText", resourceCulture);
			}
		}
		
		internal static string NewActivityTextDataSubmit
		{
			get
			{
				return ResourceManager.GetString("NewActivityTextDataSubmit", resourceCulture);
			}
		}
		
		internal static string NewActivityTextInfoPath
		{
			get
			{
				return ResourceManager.GetString("NewActivityTextInfoPath", resourceCulture);
			}
		}
		
		internal static string NewInvitationActivityId
		{
			get
			{
				return ResourceManager.GetString("NewInvitationActivityId", resourceCulture);
			}
		}
		
		internal static string NewInvitationActivityText
		{
			get
			{
				return ResourceManager.GetString("NewInvitationActivityText", resourceCulture);
			}
		}
		
		internal static string NewSigningActivityId
		{
			get
			{
				return ResourceManager.GetString("NewSigningActivityId", resourceCulture);
			}
		}
		
		internal static string NewSigningActivityText
		{
			get
			{
				return ResourceManager.GetString("NewSigningActivityText", resourceCulture);
			}
		}
		
		internal static string NewTransactionId
		{
			get
			{
				return ResourceManager.GetString("NewTransactionId", resourceCulture);
			}
		}
		
		internal static string NewTransactoinText
		{
			get
			{
				return ResourceManager.GetString("NewTransactoinText", resourceCulture);
			}
		}
		
		internal static string NewWorkflowGroupId
		{
			get
			{
				return ResourceManager.GetString("NewWorkflowGroupId", resourceCulture);
			}
		}
		
		internal static string NewWorkflowGroupText
		{
			get
			{
				return ResourceManager.GetString("NewWorkflowGroupText", resourceCulture);
			}
		}
		
		internal static string NewWorkflowId
		{
			get
			{
				return ResourceManager.GetString("NewWorkflowId", resourceCulture);
			}
		}
		
		internal static string NewWorkflowText
		{
			get
			{
				return ResourceManager.GetString("NewWorkflowText", resourceCulture);
			}
		}
		
		internal static string NoExecutingApplicationInstall
		{
			get
			{
				return ResourceManager.GetString("NoExecutingApplicationInstall", resourceCulture);
			}
		}
		
		internal static string OpenFileFilter
		{
			get
			{
				return ResourceManager.GetString("OpenFileFilter", resourceCulture);
			}
		}
		
		internal static string OpenFormFilter
		{
			get
			{
				return ResourceManager.GetString("OpenFormFilter", resourceCulture);
			}
		}
		
		internal static string PluginName
		{
			get
			{
				return ResourceManager.GetString("PluginName", resourceCulture);
			}
		}
		
		internal static string ProjectWasChangedInWorkflowEditorDescription
		{
			get
			{
				return ResourceManager.GetString("ProjectWasChangedInWorkflowEditorDescription", resourceCulture);
			}
		}
		
		internal static string ProjectWasChangedInWorkflowEditorTitle
		{
			get
			{
				return ResourceManager.GetString("ProjectWasChangedInWorkflowEditorTitle", resourceCulture);
			}
		}
		
		internal static string ProjectWasConvertedDescription
		{
			get
			{
				return ResourceManager.GetString("ProjectWasConvertedDescription", resourceCulture);
			}
		}
		
		internal static string ProjectWasConvertedTitle
		{
			get
			{
				return ResourceManager.GetString("ProjectWasConvertedTitle", resourceCulture);
			}
		}
		
		internal static string RecentInformationMissing
		{
			get
			{
				return ResourceManager.GetString("RecentInformationMissing", resourceCulture);
			}
		}
		
		internal static string SaveDialogInstructions
		{
			get
			{
				return ResourceManager.GetString("SaveDialogInstructions", resourceCulture);
			}
		}
		
		internal static string SaveDialogTitle
		{
			get
			{
				return ResourceManager.GetString("SaveDialogTitle", resourceCulture);
			}
		}
		
		internal static string SaveToFileDialogTitle
		{
			get
			{
				return ResourceManager.GetString("SaveToFileDialogTitle", resourceCulture);
			}
		}
		
		internal static string SaveToFileFilter
		{
			get
			{
				return ResourceManager.GetString("SaveToFileFilter", resourceCulture);
			}
		}
		
		internal static string SendInvitation
		{
			get
			{
				return ResourceManager.GetString("SendInvitation", resourceCulture);
			}
		}
		
		internal static string SendInvitationTo
		{
			get
			{
				return ResourceManager.GetString("SendInvitationTo", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap copy
		{
			get
			{
				object obj = ResourceManager.GetObject("copy", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap cut
		{
			get
			{
				object obj = ResourceManager.GetObject("cut", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap disk_blue
		{
			get
			{
				object obj = ResourceManager.GetObject("disk_blue", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap nav_down_blue
		{
			get
			{
				object obj = ResourceManager.GetObject("nav_down_blue", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap nav_up_blue
		{
			get
			{
				object obj = ResourceManager.GetObject("nav_up_blue", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap paste
		{
			get
			{
				object obj = ResourceManager.GetObject("paste", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap redo
		{
			get
			{
				object obj = ResourceManager.GetObject("redo", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap save_as
		{
			get
			{
				object obj = ResourceManager.GetObject("save_as", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap undo
		{
			get
			{
				object obj = ResourceManager.GetObject("undo", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
