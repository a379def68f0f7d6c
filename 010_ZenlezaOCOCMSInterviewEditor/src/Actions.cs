/*
 * Implements the editor's node actions for the interview tree. The query methods (CanMoveUpDown,
 * CanRemove) ask the node's parent for permission. The mutating methods wrap each change in a
 * command object from the Commands namespaces. That command is executed on the
 * ICommandStackService, which is looked up from the service provider on every call. Copy, cut and
 * paste move node collections through the INode mapper of ClipBoardMapperFactory. A cut stores the
 * nodes first and then removes them, and a paste reads them back before adding them. Element
 * creation goes through QuestionnaireFactory and builds IDs and texts from localized
 * "CommandTexts" resources. Save and Save As run their commands directly rather than through the
 * command stack.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using System.Collections;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Presentation;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.OCMS.Localization;
using Group=Zenleza.OC.Design.Interview.Business.Group;

namespace Zenleza.OC.OCMS.InterviewEditor
{
	/// <summary>
	/// Implements the editor actions that can be performed on interview nodes.
	/// </summary>
	public class Actions : IActionService
	{
        #region Fields
        /// <summary>
        /// The service provider for the actions class.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of the <c>Action</c> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider 
        /// containing all the services needed by the actions class.</param>
        public Actions(IServiceProvider serviceProvider)
        {
            // The provider is only stored here. Each mutating action asks it for
            // ICommandStackService when it runs and throws NoNullAllowedException if none is
            // registered, so a missing stack shows up at the first edit, not at construction.
            _serviceProvider = serviceProvider;
        }
        #endregion

        #region IActionService members

        #region Node manipulation actions
        /// <summary>
        /// Verifies whether the specified node can be moved up or down or not.
        /// </summary>
        /// <param name="node">The node to be checked.</param>
        /// <returns><c>true</c> if the node can be moved up or down, otherwise <c>false</c>.</returns>
        public bool CanMoveUpDown(INode node)
        {
            // A node without a parent, such as the tree root, can never be moved. Otherwise the
            // parent alone decides whether this child may change position.
            return (node != null) && (node.Parent != null) && node.Parent.CanMoveUpDown(node);
        }
        
        /// <summary>
        /// Verifies whether the nodes in the node collection can be
        /// moved, i.e all the nodes in the collection can be moved up or down or not
        /// </summary>
        /// <param name="nodes">The collection of nodes to be checked</param>
        /// <returns><c>true</c> if all the nodes in the list can be moved u or down, 
        ///otherwise <c>false</c></returns>
        public bool CanMoveUpDown(NodeCollection nodes)
        {
            // An empty selection is rejected here, before any parent is consulted.
            if (nodes.Count == 0)
            {
                return false;
            }
            else
            {
                // Only the first node's parent is asked, but it receives the whole collection. The
                // selection is therefore expected to share one parent, and that parent judges all
                // of the nodes together.
                INode any = nodes[0];
                return ((any != null) && (any.Parent != null) && (any.Parent.CanMoveUpDown(nodes)));
            }
        }

		/// <summary>
		/// Verifies whether the specified node can be removed.
		/// </summary>
		/// <param name="node">The node to be checked.</param>
		/// <returns><c>true</c> if the node can be removed, otherwise <c>false</c>.</returns>
		public bool CanRemove(INode node)
		{
            // Removal needs a parent whose Children list is writable and a parent that agrees to
            // drop this child. A read-only child list blocks removal even if the parent's own
            // check would allow it.
            return (node != null) && (node.Parent != null) &&
                    (!node.Parent.Children.IsReadOnly) && (node.Parent.CanRemove(node));
		}

		/// <summary>
		/// Verifies whether the nodes in the list can be
		/// removed, i.e all the nodes in the collection can be removed or not
		/// </summary>
		/// <param name="nodes">The node collection to be checked.</param>
		/// <returns><c>true</c> if all the nodes in the list can be removed,
		/// otherwise <c>false</c>.</returns>
		public bool CanRemove(NodeCollection nodes)
		{
            // An empty selection cannot be removed, and this check also keeps nodes[0] below in
            // range.
            if (nodes.Count == 0)
            {
                return false;
            }

            // As with moving, the first node's parent decides for the whole collection, and its
            // child list must not be read-only.
            INode any = nodes[0];
            return ((any != null) && (any.Parent != null) && (!any.Parent.Children.IsReadOnly) && 
                    (any.Parent.CanRemove(nodes)));
		}

		/// <summary>
		/// Copies the specified nodes to the clipboard.
		/// </summary>
		/// <param name="nodesToCopy">List of nodes to copy.</param>
		public void Copy(NodeCollection nodesToCopy)
		{	
			// The INode mapper from the factory is the one that serializes to the system
			// clipboard. Copy only stores the nodes and executes no command, so the tree itself is
			// left unchanged.
			IClipBoardMapper mapper = ClipBoardMapperFactory.Instance.GetClipBoardMapper(typeof(INode));
			mapper.StoreData(nodesToCopy, CopyCutOperation.Copy);
		}

		/// <summary>
		/// Pastes nodes from the Clipboard to a specified node.
		/// </summary>
		/// <param name="nodeToPasteOnto">A node to paste onto.</param>
		public void Paste(INode nodeToPasteOnto)
		{
            if (nodeToPasteOnto != null)
            {
                // GetData throws NotSupportedException when the clipboard holds no node data, so
                // pasting from an empty clipboard raises an exception rather than doing nothing.
                IClipBoardMapper mapper = ClipBoardMapperFactory.Instance.GetClipBoardMapper(typeof(INode));
                CopyCutOperation operation;
                NodeCollection NodesToPaste = mapper.GetData(out operation);
                // The stored operation (cut or copy) is passed along so that the paste command
                // knows how the nodes were taken.
                Paste(nodeToPasteOnto, NodesToPaste, operation);
            }
		}

		/// <summary>
		/// Pastes nodes onto a node.
		/// </summary>
		/// <param name="nodeToPasteOnto">A node to paste to.</param>
		/// <param name="nodesToPaste">A list of nodes to paste.</param>
        /// <param name="operation">A table represting the operation of the paste (cut, add or copy)</param>
        public void Paste(INode nodeToPasteOnto, NodeCollection nodesToPaste, CopyCutOperation operation)
		{
            if ((nodesToPaste != null) && (nodeToPasteOnto != null))
            {
                // The insert index is the target's current child count, so pasted nodes are
                // appended after the last child. For example, a target with 3 children receives
                // them starting at index 3.
                ICommand command = new PasteNodesCommand(nodesToPaste, nodeToPasteOnto, nodeToPasteOnto.Children.Count);
                ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
                if (commandStackService == null)
                {
                    throw new NoNullAllowedException("Missing Command Stack");
                }
                commandStackService.CommandStack.Execute(command);
            }
            if (nodesToPaste != null)
            {
                // This runs after the paste command has executed, so dynamic drop-downs reload
                // their bind data once they sit in their new place.
                UpdateDynamicDropDownPaste(nodesToPaste);
            }
		}

        /// <summary>
        /// Private method used to update the binding and the nots for dynamic drop downs.
        /// </summary>
        /// <param name="collection">The collection of 'nodes' pasted. This carry also the children pasted</param>
        private void UpdateDynamicDropDownPaste(NodeCollection collection)
        {
            // The walk is depth-first over every pasted node and all of its descendants, because a
            // dynamic drop-down can sit at any depth inside a pasted group.
            foreach (INode node in collection)
            {
                IDynamicDropDownElement ddElement = (node as IDynamicDropDownElement);
                if (ddElement != null)
                {
                    ddElement.LoadBindData();
                }

                if (node.Children.Count > 0)
                {
                    UpdateDynamicDropDownPaste(node.Children);
                }
            }
        }

		/// <summary>
		/// Cuts the nodes from the parent.
		/// </summary>
		/// <param name="nodesToCut">A list of nodes to copy</param>
		public void Cut(NodeCollection nodesToCut)
		{
            if (nodesToCut != null)
            {
                // The nodes are written to the clipboard while they are still attached, and only
                // then removed. Paste later reads them back with the Cut operation.
                IClipBoardMapper mapper = ClipBoardMapperFactory.Instance.GetClipBoardMapper(typeof(INode));
                mapper.StoreData(nodesToCut, CopyCutOperation.Cut);

                ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
                if (commandStackService == null)
                {
                    throw new NoNullAllowedException("Missing Command Stack");
                }
                // The parent of the first node is used as the removal source for all of the nodes,
                // so the collection must be non-empty and share one parent.
                commandStackService.CommandStack.Execute(new RemoveItemsCommand(nodesToCut, nodesToCut[0].Parent));
            }
		}

		/// <summary>
		/// Adds a node to the specified node.
		/// </summary>
		/// <param name="nodeToAdd">The node to add.</param>
		/// <param name="target">The node to add to.</param>
        /// <param name="nodesAreNew">Determines whether the nodes are new or are already created (joined in another questionnaire)</param>
        public void Add(INode nodeToAdd, INode target, bool nodesAreNew)
		{
            // Appends at the end of the target's children without a relative layout. A null target
            // fails here, on target.Children, before the null checks of the full overload are
            // reached.
            this.Add(nodeToAdd, target, target.Children.Count, false, nodesAreNew);
        }

        /// <summary>
        /// Adds a node to the specified node.
        /// </summary>
        /// <param name="nodeToAdd">The node to add.</param>
        /// <param name="target">The node to add to.</param>
        /// <param name="index">The desired index for the new node.</param>
        /// <param name="nodesAreNew">Determines whether the nodes are new or are already created (joined in another questionnaire)</param>
        public void Add(INode nodeToAdd, INode target, int index, bool nodesAreNew)
        {
            // Forwards with relativeLayout set to false.
            this.Add(nodeToAdd, target, index, false, nodesAreNew);
        }

        /// <summary>
        /// Adds a node to the specified node.
        /// </summary>
        /// <param name="nodeToAdd">The node to add.</param>
        /// <param name="target">The node to add to.</param>
        ///  <param name="index">The desired index for the new node.</param>
        /// <param name="relativeLayout">Specifies whether or not the target tree contains a relative layout tree.</param>
        /// <param name="nodeIsNew">Determines whether the nodes are new or are already created (joined in another questionnaire)</param>
        public void Add(INode nodeToAdd, INode target, int index, bool relativeLayout, bool nodeIsNew)
        {
            if (nodeToAdd != null && target != null)
            {
                // A null node or a null target makes the call a silent no-op, and the command
                // stack is not even looked up.
                ICommand command = new AddItemsCommand(nodeToAdd, target, index, nodeIsNew);
                ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
                if (commandStackService == null)
                {
                    throw new NoNullAllowedException("Missing Command Stack");
                }
                commandStackService.CommandStack.Execute(command);
            }
        }

        /// <summary>
        /// Adds a node to the specified node.
        /// </summary>
        /// <param name="nodesToAdd">The collection of nodes to add.</param>
        /// <param name="target">The node to add to.</param>
        /// <param name="index">The desired index for the new node.</param>
        /// <param name="relativeLayout">Specifies whether or not the target tree contains a relative layout tree.</param>
        /// <param name="nodesAreNew">Determines whether the nodes are new or are already created (joined in another questionnaire)</param>
        public void Add(NodeCollection nodesToAdd, INode target, int index, bool relativeLayout, bool nodesAreNew)
        {
            if (nodesToAdd != null && target != null)
            {
                // Unlike the single-node overload, this one hands relativeLayout on to
                // AddItemsCommand.
                ICommand command = new AddItemsCommand(nodesToAdd, target, index, relativeLayout, nodesAreNew);
                ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
                if (commandStackService == null)
                {
                    throw new NoNullAllowedException("Missing Command Stack");
                }
                commandStackService.CommandStack.Execute(command);
            }
        }

		/// <summary>
		/// Adds the specified node after the node to add below.
		/// </summary>
		/// <param name="nodeToAdd">The node you will add</param>
		/// <param name="nodeToAddBelow">The nodes in the list to add below.</param>
		public void AddBelow(INode nodeToAdd, INode nodeToAddBelow)
		{
            // Inserts directly after the sibling and marks the node as new. For example, if
            // nodeToAddBelow sits at index 2 of its parent, the new node is added at index 3. The
            // sibling must have a parent.
            Add(nodeToAdd, nodeToAddBelow.Parent, nodeToAddBelow.Parent.Children.IndexOf(nodeToAddBelow) + 1, true);
		}

		/// <summary>
		/// Removes a node from its parent.
		/// </summary>
		/// <param name="nodesToRemove">The list of nodes to remove.</param>
		public void Remove(NodeCollection nodesToRemove)
		{
            // No empty or null check is made here. The parent of the first node is taken as the
            // removal source for the whole collection.
            ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
            if (commandStackService == null)
            {
                throw new NoNullAllowedException("Missing Command Stack");
            }
            commandStackService.CommandStack.Execute(new RemoveItemsCommand(nodesToRemove, nodesToRemove[0].Parent));
		}


        /// <summary>
        /// Moves a node to the specific target.
        /// </summary>
        /// <param name="nodesToMove">The node to move.</param>
        /// <param name="target">The node to add the node to (new parent).</param>
        /// <param name="source">The parent of the node being moved (old parent).</param>
        /// <param name="index">The desired index to add at.</param>
        public void Move(NodeCollection nodesToMove, INode target, INode source, int index)
        {
            // Move checks its arguments eagerly and throws, whereas Add and Paste silently ignore
            // null input.
            if (nodesToMove == null)
            {
                throw new ArgumentNullException("nodesToMove");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (source == null)
            {
                throw new ArgumentNullException("source", "The source of the move cannot be null.");
            }

            // When the target has no child collection the move is skipped without an error.
            if (target.Children != null)
            {
                ICommand command = new MoveItemsCommand(nodesToMove, target, source, index, true);
                ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
                if (commandStackService == null)
                {
                    throw new NoNullAllowedException("Missing Command Stack");
                }
                commandStackService.CommandStack.Execute(command);
            }
        }

        /// <summary>
        /// Changes the position of the specified nodes depending on the offset — that is, 
        /// a positive offset moves the nodes downwards, and a negative offset moves
        /// the nodes upwards.
        /// </summary>
        /// <param name="nodes">The list of nodes to change position.</param>
        /// <param name="offset">The offset to move the node.</param>
        public void ChangePosition(NodeCollection nodes, int offset)
		{
			// An empty collection returns before the command stack is looked up, so it succeeds
			// even when no stack is registered.
			if (nodes.Count == 0)
			{
				return;
			}

            ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
            if (commandStackService == null)
            {
                throw new NoNullAllowedException("Missing Command Stack");
            }
            // The first node's parent is the container in which all of the nodes shift by the
            // offset.
            commandStackService.CommandStack.Execute(new ChangePositionsCommand(nodes, offset, nodes[0].Parent));
		}

		/// <summary>
		/// Moves the specified node up in the tree.
		/// </summary>
		/// <param name="nodes">The list of nodes to move.</param>
		public void MoveUp(NodeCollection nodes)
		{
			// An offset of -1 moves the nodes one position toward the start of their parent's
			// children.
			this.ChangePosition(nodes, -1);
		}

		/// <summary>
		/// Moves the specified node down in the tree.
		/// </summary>
        /// <param name="nodes">The list of nodes to move.</param>
        public void MoveDown(NodeCollection nodes)
		{
			// An offset of +1 moves the nodes one position toward the end.
			this.ChangePosition(nodes, 1);
        }

        #endregion

        #region Element creation actions

        /// <summary>
        /// Creates a layout element.
        /// </summary>
        /// <param name="coreElementName">The specific core element to instantiate.</param>
        /// <param name="layoutContainer">The target of the layout element</param>
        /// <param name="defaultLayoutStore">The layout defaut information.</param>
        /// <returns>A new layout element.</returns>
        public ILayoutElement Create(string coreElementName, ILayoutContainer layoutContainer, DefaultLayoutStore defaultLayoutStore)
		{
            if (coreElementName == null)
            {
                throw new ArgumentNullException("coreElementName");
            }

            ILayoutableContainer target = null;

            // Without a layout container the target stays null. CreateGroup then fails its
            // assertion, and the other element specifiers receive a null parent node.
            if (layoutContainer != null)
            {
                target = layoutContainer.BaseElement;
            }

            // The core element name is mapped to a business type name, and that name selects one
            // of the three creation paths below.
            string element = LayoutElementFacade.LookupILayoutableName(coreElementName, defaultLayoutStore);

            ILayoutable LayoutableElement;

            // Groups are built directly by CreateGroup rather than through a factory lookup.
            if (element == "Zenleza.OC.Design.Interview.Business.Group")
            {
                LayoutableElement = CreateGroup(target, defaultLayoutStore);
            }
            else if (element == "Zenleza.OC.Design.Interview.Business.RadioButtonOption")
            {
                // antiqued radiobutton childs create a radiobutton element with 1 child

                IInterviewNodeTypeSpecifier specifier = QuestionnaireFactory.Instance.LookupElement("Zenleza.OC.Design.Interview.Business.RadioButtonElement");
                // A radio button element is created with one child option, and that child is
                // returned. The option is therefore already attached to its new radio button
                // element.
                LayoutableElement = (ILayoutable)specifier.CreateInstance((INode)target, defaultLayoutStore).Children[0];
            }
            else
            {
                IInterviewNodeTypeSpecifier specifier = QuestionnaireFactory.Instance.LookupElement(element);
                LayoutableElement = (ILayoutable)specifier.CreateInstance((INode)target, defaultLayoutStore);
            }
            // Callers receive the core layout element, not the ILayoutable wrapper.
            return LayoutableElement.CoreLayoutElement;
		}

        /// <summary>
        /// Creates a new page and adds a header element.
        /// </summary>
        /// <param name="target">The target node for the page.</param>
        /// <param name="_defaultLayout">The default layout.</param>
        /// <returns>The created page.</returns>
		public IPage CreatePage(INode target, DefaultLayoutStore _defaultLayout)
		{
            // IDs are the localized prefix with "0" appended, so a prefix P yields the ID P0.
            // Page, header, group and option all follow this pattern.
            IPage page = new Page(ResourceFacade.Instance.GetText("CommandTexts", "Page_ID") + "0", ResourceFacade.Instance.GetText("CommandTexts", "Page_Text"));
            // The header takes its positioner from the page's core layout element before it is
            // added, so it is laid out within the page it joins next.
            IHeaderElement header = QuestionnaireFactory.Instance.CreateHeader(ResourceFacade.Instance.GetText("CommandTexts", "HeaderElement_ID") + "0", ResourceFacade.Instance.GetText("CommandTexts", "HeaderElement_Text"),
                page.CoreLayoutElement.GetLayoutPositioner(), _defaultLayout);

            // add the headerelement
            page.Add(header);

            return page;
		}

		/// <summary>
		/// Creates a new group element.
		/// </summary>
		/// <param name="target">The parent element for the Group element.</param>
		/// <param name="defaultLayout">The default layout repository for the element.</param>
		/// <returns>The new group element.</returns>
        public IGroup CreateGroup(ILayoutableContainer target, DefaultLayoutStore defaultLayout)
		{
            string id = ResourceFacade.Instance.GetText("CommandTexts", "Group_ID") + "0";
            string text = ResourceFacade.Instance.GetText("CommandTexts", "Group_Text");

            // Trace.Assert stays active in release builds and reports a null target here, before
            // the next line dereferences it.
            System.Diagnostics.Trace.Assert(target != null);

            ILayoutContainer core = target.CoreLayoutElement;
            return new Group(id, text, core.GetLayoutPositioner(), defaultLayout);
		}

        /// <summary>
        /// Creates an option.
        /// </summary>
        /// <param name="target">The node where the option will be created.</param>
        /// <param name="defaultLayout">The default layout for the action.</param>
        /// <returns>The created option.</returns>
        public IOption CreateOption(INode target, DefaultLayoutStore defaultLayout)
        {
            // The option is positioned by the layout of the container that FindContainer returns
            // for the target, not by a layout of the target itself.
            ILayoutContainer core = target.FindContainer().CoreLayoutElement;
            string id = ResourceFacade.Instance.GetText("CommandTexts", "Option_ID") + "0";
            string text = ResourceFacade.Instance.GetText("CommandTexts", "Option_Text");
            return QuestionnaireFactory.Instance.CreateOption(id, text, target, core.GetLayoutPositioner(), defaultLayout);
        }

        #region Document actions

        /// <summary>
        /// Saves the specified questionnaire
        /// </summary>
        /// <param name="questionnaire">The questionnaire to save.</param>
        public bool Save(IQuestionnaire questionnaire)
        {
            // Saving runs the command directly rather than through the command stack, so it never
            // becomes part of the edit history.
            SaveQuestionnaireCommand command = new SaveQuestionnaireCommand(questionnaire);
            try
            {
                command.Execute();
            }
            catch (OcmsFriendlyException e)
            {
                // Only OcmsFriendlyException is caught. It is shown as a warning owned by the main
                // form and turned into a false result, while any other exception propagates to the
                // caller.
                e.Show(InterviewEditorPlugin.Instance.GetMainFormHandle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves an existing resource using the Save As functionality.
        /// </summary>
        /// <param name="questionnaire">The questionnaire to save.</param>
        /// <param name="configuration">The user configuration.</param>
        /// <param name="parent">The parent form (used to show the form with the parent).</param>
        public bool SaveAs(IQuestionnaire questionnaire, IConfigurationSection configuration, System.Windows.Forms.Form parent)
        {
            string directory = "";

            // Location is a nullable struct, so it is cast back before its LocationName can be
            // read. When the content has no recorded location, the directory stays an empty
            // string.
            ContentEnvironmentFactory.Location? loc = ContentEnvironmentFactory.Instance.GetLocation(questionnaire.ContentId);
            if (loc != null)
            {
                directory = System.IO.Path.GetDirectoryName(((ContentEnvironmentFactory.Location)loc).LocationName);
            }
            SaveAsCommand command = new SaveAsCommand(questionnaire, configuration, directory, parent);
            command.Execute();
            // The result is the command's own success flag and is not derived from exceptions.
            return command.SaveSucceded;
        }

        #endregion
        #endregion

        #region Convert/Update related actions

        /// <summary>
        /// Converts <c>nodes</c> to the specific type.
        /// </summary>
        /// <param name="nodes">The collection of <see cref="INode"/> objects.</param>
        /// <param name="type">The type to convert to.</param>
        /// <param name="defaultLayout">The default layout repository.</param>
        public void Convert(NodeCollection nodes, Type type, DefaultLayoutStore defaultLayout)
        {
            // Conversion goes through the command stack like the other tree edits, and it fails
            // the same way when no stack is registered.
            ConvertElementsCommand command = new ConvertElementsCommand(nodes, type, defaultLayout);
            ICommandStackService commandStackService = (ICommandStackService)_serviceProvider.GetService(typeof(ICommandStackService));
            if (commandStackService == null)
            {
                throw new NoNullAllowedException("Missing Command Stack");
            }
            commandStackService.CommandStack.Execute(command);

        }
        #endregion

        #endregion
    }
}
