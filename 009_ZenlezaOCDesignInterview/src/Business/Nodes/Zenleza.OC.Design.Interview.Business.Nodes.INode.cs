/*
 * Every node in the solution tree provides identity and text, a parent and a child collection with
 * preorder and postorder traversal, and messages. It also provides change events, visitor dispatch
 * and helpers for unique ids, set commands and import. Disposal, icons, property display and
 * reference tracking come from the interfaces it extends.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.Collections;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
	/// <summary>
	/// Defines the interface used by all nodes in the Solution Tree
	/// </summary>
    public interface INode : IDisposable, IIconable, IPropertyDisplayableObject, IReferencedObject
	{
		string Id { get; set; }
		string UniqueID { get; set; }
		string IdentityPath { get; }
		XsltReceiptDisplayType GetXsltReceiptDisplayType();
		string Text { get; set; }
		string Description { get; set; }
		NodeCollection Children { get; }
		INode Parent { get; set; }
		object Tag { get; set; }
		IList<string> Messages { get; }
		IEnumerable<INode> Preorder { get; }
		IEnumerable<INode> Postorder { get; }
		int InitialOrder { get; set; }
		// The object returned from here, will by the PropertyWrapperFactory apear in the property veiwer
		object PropertyObject { get; set; }

		IDictionary<string, object> LegacyProperties { get; }
		/// <summary>
		/// ExternalId is unsigned, unlike the string Id and UniqueID.
		/// </summary>
		uint ExternalId { get; set; } 
		bool DisableValidation { get; set; }

		/// <summary>
		/// IdentityPathChanged can also be raised on demand through FireIdentityPathChanged.
		/// </summary>
		event EventHandler<NodeEventArgs> IdentityPathChanged;
		void FireIdentityPathChanged();

		IEnumerable<INode> GetDescendants();
		IEnumerable<INode> GetAncestors();

		int AddMessage(string message);
		/// <summary>
		/// AddMessage returns an int, and RemoveMessage removes by int index and returns a string.
		/// </summary>
		string RemoveMessage(int index);

		int Add(INode node);
		/// <summary>
		/// Both Add overloads return an int, and the second takes a flag to skip the integrity
		/// check.
		/// </summary>
		int Add(INode node, bool skipIntegrityCheck);
		int AddBelow(INode sibling);

		bool CanAdd(Type o);
		bool CanRemove(INode childnode);
		/// <summary>
		/// CanRemove and CanMoveUpDown each have a single-node form and a NodeCollection form.
		/// </summary>
		bool CanRemove(NodeCollection childNodes);
		bool CanMoveUpDown(INode childNode);
		bool CanMoveUpDown(NodeCollection childNodes);

		bool IsChildOf(INode parent);

		IRootnode FindRoot();

		object ConvertToBackendObject();

		void Touch();

		/// <summary>
		/// Accept takes extra arguments as a params array and returns an object, so a visitor can
		/// receive arguments and hand back a result.
		/// </summary>
		object Accept(NodeVisitor visitor, params object[] parameters);
		ILayoutableContainer FindContainer();
		IPage FindContainingPage();

		INode FindNodeByUniqueID(string uniqueId);

		bool IsIdUnique(string id);
		string CreateUniqueIdForNode(INode node);
		string CreateUniqueIdForNode(INode node, NodeCollection additionalNodesToCheck);

		string GetDisplayText(DisplayTypeEnum displayType);

		int GetNestingLevel();

		string GetNodeTypeName();

		IEnumerable<ContentId> GetExternalResources();

		string GetNodeTypeId();

		/// <summary>
		/// A set command can be built from either a property name or a PropertyInfo, paired with
		/// the new value.
		/// </summary>
		ICommand CreateSetCommand(string propertyName, object newValue);

		ICommand CreateSetCommand(PropertyInfo property, object newValue);

		ITransaction GetTransaction();

		void ImportNodes(IEnumerable<INode> nodes);

		/// <summary>
		/// ImportNodes can insert at a given position, and PostImportProcessing is a separate call.
		/// </summary>
		void ImportNodes(int position, IEnumerable<INode> nodes);

		void PostImportProcessing();

		event EventHandler Changed;

		event EventHandler<NodeEventArgs> ParentChanging;
		event EventHandler<NodeEventArgs> ParentChanged;
		event EventHandler TextChanged;
		event EventHandler IDChanged;
		event EventHandler DescriptionChanged;
		event EventHandler FlushCache;
		event EventHandler Saved;

		void OnFlushCache();

		event EventHandler Disposed;

		IEnumerable<string> GetUsedPurposes();
	}
}
