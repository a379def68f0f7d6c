/*
 * Picks a conversion step for a loaded project by comparing the version string stored in the
 * project with the running assembly's version. The helpers also build projects from XML through
 * the node factory. A project with no stored version gets two transformers chained in a
 * CompositeConverter, and a 3.2 project gets one. Any other version yields null, or on request an
 * exception when the project was saved by a newer major or minor release. The Find helpers look up
 * workflow nodes by a "parentId:-childId" string or by a bare Id.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.Conversion.Transformers;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Conversion.Xml;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Conversion
{
	public static class BackwardsCompatibilityFacade
	{
		public static IWorkflowConverter CreateConverter(IProject project, bool throwProjectSavedByNewerVersionException)
		{
			Version ocmsVersion = Assembly.GetExecutingAssembly().GetName().Version;
			// An empty or null OcmsVersion maps to null, which the overload treats as pre-3.2. A
			// non-empty string that Version cannot parse throws here.
			Version projectVersion = string.IsNullOrEmpty(project.OcmsVersion) ? null : new Version(project.OcmsVersion);
			return CreateConverter(projectVersion, ocmsVersion, throwProjectSavedByNewerVersionException);
		}

		public static IWorkflowConverter CreateConverter(Version projectVersion, Version ocmsVersion, bool throwProjectSavedByNewerVersionException)
		{
			if (projectVersion == null) // pre-3.2
				return new CompositeConverter(new ProjectBuilder_3_2_Transformer(ocmsVersion), new ProjectBuilder33Transformer(ocmsVersion));

			// Version equality compares all four components, so "3.2" matches here. "3.2.0" does
			// not match, because its Build is 0 rather than undefined, and it falls through to the
			// checks below.
			if (projectVersion == new Version(3, 2))
				return new ProjectBuilder33Transformer(ocmsVersion);

			if (throwProjectSavedByNewerVersionException)
			{
				// Only Major and Minor are compared. A 7.1 project against assembly 7.0.5 throws,
				// while 7.0.9 against 7.0.1 passes and returns null.
				if (projectVersion.Major > ocmsVersion.Major ||
					(projectVersion.Major == ocmsVersion.Major && projectVersion.Minor > ocmsVersion.Minor))
				{
					throw new InvalidProjectXmlException(string.Format(Properties.Resources.ProjectSavedByNewerVersion, string.Format("{0}.{1}", projectVersion.Major, projectVersion.Minor)));
				}
			}

			return null;
		}

		public static IWorkflowBuilder CreateBuilder(XmlDocument projectXml)
		{
			return new DefaultBuilder(projectXml);
		}

		class DefaultBuilder : IWorkflowBuilder
		{
			private readonly XmlDocument _projectXml;

			public DefaultBuilder(XmlDocument projectXml)
			{
				if (projectXml == null)
				{
					throw new ArgumentNullException("projectXml");
				}
				_projectXml = projectXml;
			}

			public IProject Build()
			{
				return XmlWorkflowBuilder.Build(_projectXml, NodeFactory.Instance);
			}
		}

		/// <summary>
		/// Finds predecessor by nodeUniqueName, where nodeUniqueName is given by INode.ToString()
		/// </summary>
		public static IWorkflowItem FindPredecessorBy6_0_5100_UniqueNameWhichIsNotReallyUnique(INode parent, string nodeUniqueName)
		{
			// An activity child matches when "parent.Id:-child.Id" equals the key; for example,
			// parent "G1" and child "A" give "G1:-A". Any workflow item also matches on its bare
			// Id, and the first match in child order wins.
			return parent.Children.OfType<IWorkflowItem>()
				.FirstOrDefault(c => (c is IActivity && parent.Id + ":-" + c.Id == nodeUniqueName) ||
					(c.Id == nodeUniqueName));
		}


		/// <summary>
		/// Finds IDataCollectionActivity by nodeUniqueName, where nodeUniqueName is given by INode.ToString()
		/// </summary>
		public static IDataCollectionActivity FindDataCollectionActivityBy6_0_5100_UniqueNameWhichIsNotReallyUnique(IProject node, string nodeUniqueName)
		{
			// Only descendants whose parent is a workflow group are considered. The first match is
			// cast directly, so a match of another node type throws InvalidCastException instead
			// of being skipped.
			return (IDataCollectionActivity)node
				.GetDescendants()
				.FirstOrDefault(d => d.Parent is IWorkflowGroup && d.Parent.Id + ":-" + d.Id == nodeUniqueName);
		}


		/// <summary>
		/// Finds IEmailInvitationCommitActivity by nodeUniqueName, where nodeUniqueName is given by INode.ToString()
		/// </summary>
		public static IEmailInvitationCommitActivity FindCommitActivityBy6_0_5100_UniqueNameWhichIsNotReallyUnique(IProject node, string nodeUniqueName)
		{
			// Same key rule as above, with the commit activity as the cast target.
			return (IEmailInvitationCommitActivity)node
				.GetDescendants()
				.FirstOrDefault(d => d.Parent is IWorkflowGroup && d.Parent.Id + ":-" + d.Id == nodeUniqueName);
		}


		/// <summary>
		/// Finds IEmailInvitationActivity by nodeUniqueName, where nodeUniqueName is given by INode.ToString()
		/// </summary>
		public static IEmailInvitationActivity FindInvitationActivityBy6_0_5100_UniqueNameWhichIsNotReallyUnique(IProject node, string nodeUniqueName)
		{
			// Same key rule as above, with the invitation activity as the cast target.
			return (IEmailInvitationActivity)node
				.GetDescendants()
				.FirstOrDefault(d => d.Parent is IWorkflowGroup && d.Parent.Id + ":-" + d.Id == nodeUniqueName);
		}
	}
}
