/*
 * Declares contracts for producing a project and for converting one between a source and target
 * version.
 */
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace	Zenleza.OC.Design.Interview.Business.Conversion
{
	public	interface	IWorkflowBuilder
	{
		IProject	Build();
	}

	public	interface	IWorkflowConverter
	{
		IProject	Convert(IProject project, bool modifyExisting); 
		System.Version	SourceVersion{get;}
		System.Version	TargetVersion{get;}
	}
}
