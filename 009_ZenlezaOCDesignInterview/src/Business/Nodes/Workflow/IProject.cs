/*
 * Contract for the root node of a workflow project. It owns an ordered list of roles that can be
 * added, inserted at an index, removed, reordered, looked up by id and given unique ids. It raises
 * RoleAdded, RoleRemoved and RoleMoved for listeners. It also holds project-wide settings such as
 * culture, sign checks, categories and default purposes, lists the project's transactions, and
 * gathers embedded content items for a given content environment and version provider. Because it
 * is IDisposable, whoever holds a project is expected to dispose it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	public interface IProject: IWorkflowNode, IPropertyDisplayable, ISecurityResource, IRootnode, IServiceProvider, INode, IDisposable, IIconable, IPropertyDisplayableObject, IReferencedObject
	{
		
		/// <summary>
		/// Returns an int position, as RemoveRole does; GetRoleIndex, SetRoleIndex and InsertRole
		/// work with the same positions.
		/// </summary>
		int AddRole(Interface.Nodes.IRole role);
		
		void InsertRole(int index, Interface.Nodes.IRole role);
		
		int RemoveRole(Interface.Nodes.IRole role);
		
		Interface.Nodes.IRole[] GetRoles();

		Interface.Nodes.IRole FindRole(string id);

		int GetRoleIndex(Interface.Nodes.IRole role);
		
		void SetRoleIndex(Interface.Nodes.IRole role, int index);
		
		string CreateUniqueIdForRole(Interface.Nodes.IRole role);
		
		/// <summary>
		/// Each subscriber receives the sender and a RoleEventArgs through RoleEventHandler.
		/// </summary>
		event RoleEventHandler RoleAdded;
		
		event RoleEventHandler RoleRemoved;
		
		event RoleEventHandler RoleMoved;
		
		Interface.Nodes.IRole GetProjectStarter();

		CultureInfo Culture {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool EnableSignCheck {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool EnableSuperSensitiveSignCheck {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool Hidden {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		IEnumerable<Interface.Nodes.Workflow.ITransaction> GetTransactions();

		string DefaultPurposes {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string[] Categories {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool WEChanged {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool ShowGroups {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool ShowPhases {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		string OcmsVersion {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		bool ProjectWasConvertedFromPreviousVersion {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		IEnumerable<IContentItem> GetAllEmbeddedContentItems(IContentEnvironment<IContentItem> environment, IContentVersionProvider versionProvider);
		
		void ManualyAddPurpose(string purpose);
		
		IEnumerable<string> GetPurposesToAdd();
	}
}
