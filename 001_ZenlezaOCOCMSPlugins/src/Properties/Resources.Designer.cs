namespace Zenleza.OC.OCMS.Plugins.Properties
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
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Zenleza.OC.OCMS.Plugins.Properties.Resources", typeof(Resources).Assembly);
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
		
		internal static string OpeningResource
		{
			get
			{
				return ResourceManager.GetString("OpeningResource", resourceCulture);
			}
		}
		
		internal static string OpeningResourceFailed
		{
			get
			{
				return ResourceManager.GetString("OpeningResourceFailed", resourceCulture);
			}
		}
		
		internal static string OpeningResourceSucceded
		{
			get
			{
				return ResourceManager.GetString("OpeningResourceSucceded", resourceCulture);
			}
		}
	}
}
