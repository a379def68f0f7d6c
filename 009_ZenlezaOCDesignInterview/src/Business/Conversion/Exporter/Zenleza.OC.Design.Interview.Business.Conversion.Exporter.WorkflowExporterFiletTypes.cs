/*
 * Lists the export file kinds, with NotSet first so it is the enum's zero default.
 */
namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter
{
	public enum WorkflowExporterFiletTypes
	{
		NotSet,
		Excel,
		Project
	}
}
