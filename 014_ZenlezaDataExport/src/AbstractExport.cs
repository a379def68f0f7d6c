using Zenleza.DataExport.Configuration;

namespace Zenleza.DataExport
{
	/// <summary>
	/// Generic implementation of an Export by providing a Initialize interface method</summary>
	public abstract class AbstractExport
	{
		/// <summary>
		/// Gets or sets the data loader used for loading the export data.
		/// the loader is set by the AbstractExportFactory when exports are created.</summary>
		/// <value>the IDataLoader instance</value>		
		public IDataLoader DataLoader {get; set;}
		
		/// <summary>
		/// Gets or sets the AbstractExportFactory that is used to create instances of this AbstractExport.
		/// The factory is set by the AbstractExportFactory when this AbstractExport is created.</summary>
		/// <value>the AbstractExportFactory instance</value>
		public AbstractExportFactory Factory {get; set;}
		
		/// <summary>
		/// Gets or sets the ExportServer configuration.
		/// The configuration is set by the AbstractExportFactory when this AbstractExport is created.</summary>
		/// <value>the ExportServer configuration</value>
		public IExportServerConfiguration Configuration {get; set;}

		/// <summary>Extend this method in order to initialize the Export.</summary>
		public virtual void Initialize()
		{}
		
		/// <summary>
		/// Implementations receive the plug-in context and the export data string and return the
		/// produced files. CreateExport sets DataLoader, Factory and Configuration before it calls
		/// Initialize, so all three are available inside Initialize and Export.
		/// </summary>
		public abstract File[] Export(IPlugInContext context, string exportData);		
	}
}
