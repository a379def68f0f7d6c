/*
 * Inserts a node into a target node's children at an index and mirrors the insertion in the
 * designer layout. The node's layout elements go into the target's layout container, are
 * registered with that container's site, and their child controls are registered recursively.
 * Before the insert, Execute gives the node a unique Id when the target already uses its Id. For
 * new input elements it also runs SetVariableNameCommand, and it keeps both sub-commands so Undo
 * and Redo can replay them. Dropping a radio button element onto a node it already belongs to
 * cancels the command.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class AddItemCommand : IUndoableCommand
    {
        private const int DefaultSpaces = 10;

        private readonly int _index;
        private readonly ILayoutContainer _layoutContainer;
        private readonly ILayoutElement[] _layoutElements;
        private readonly INode _node;
        private readonly bool _nodeIsNew;
        private readonly INode _target;
        /// <summary>
        /// Set by Execute when the drop is a no-op; it makes CanUndo, CanRedo and ModifiesState all
        /// report false.
        /// </summary>
        private bool _cancel;

        private IUndoableCommand _changeIdCommand;

        private SetVariableNameCommand _setVariableNameCommand;

        /// <summary>
        /// Layout elements and the container are resolved once here; when no branch matches, both
        /// stay null and only the node tree changes.
        /// </summary>
        public AddItemCommand(INode target, INode node, int index, bool nodeIsNew)
        {
            var layoutNode = node as ILayoutable;
            var containerNode = target as ILayoutableContainer;

            // A radio button option dropped on a layoutable container is replaced by its parent,
            // so the whole element holding the option is added and laid out rather than the single
            // option.
            if (node is IRadioButtonOption && containerNode != null)
            {
                node = node.Parent;
                layoutNode = (ILayoutable) node;
                _layoutElements = layoutNode.GetLayoutElements();
                _layoutContainer = containerNode.CoreLayoutElement;
            }
            else if (layoutNode != null && containerNode != null)
            {
                _layoutElements = layoutNode.GetLayoutElements();
                _layoutContainer = containerNode.CoreLayoutElement;
            }
            else if (layoutNode is IRadioButtonOption && target is IRadioButtonElement)
            {
                // This branch is reached only when the target is not a layoutable container; the
                // option's layout elements then go into the container of the radio button
                // element's parent.
                _layoutElements = layoutNode.GetLayoutElements();
                _layoutContainer = ((ILayoutableContainer) target.Parent).CoreLayoutElement;
                    // add new radiobuttonoptions to the question, not to thr radiobuttonelement!
            }
            _node = node;
            _target = target;
            _index = index;
            _nodeIsNew = nodeIsNew;
        }

        #region IUndoableCommand Members

        /// <summary>
        /// True only if the command was not cancelled and each sub-command that was created can
        /// still be undone.
        /// </summary>
        public bool CanUndo()
        {
            return
                (_changeIdCommand == null || _changeIdCommand.CanUndo()) &&
                !_cancel &&
                (_setVariableNameCommand == null || _setVariableNameCommand.CanUndo());
        }

        /// <summary>
        /// Reverses Execute in the opposite order. First the layout elements leave the site
        /// container and the container control, then the node leaves the target, and finally the Id
        /// and variable name changes are undone.
        /// </summary>
        public void Undo()
        {
            if (_layoutContainer != null && _layoutContainer.Site != null)
            {
                var container = _layoutContainer.Site.Container;

                foreach (ILayoutElement layoutElement in _layoutElements)
                {
                    if (layoutElement is Control)
                    {
                        // Descendant controls are unregistered from the component container first,
                        // then the element itself is detached from the layout control.
                        RemoveChildren((Control) layoutElement, container);
                        ((Control) _layoutContainer).Controls.Remove((Control) layoutElement);
                    }

                    container.Remove(layoutElement);
                }
            }

            _target.Children.Remove(_node);

            if (_changeIdCommand != null)
            {
                _changeIdCommand.Undo();
            }

            if (_setVariableNameCommand != null)
            {
                _setVariableNameCommand.Undo();
            }
        }

        public bool CanRedo()
        {
            return
                (_changeIdCommand == null || _changeIdCommand.CanRedo()) &&
                !_cancel &&
                (_setVariableNameCommand == null || _setVariableNameCommand.CanRedo());
        }

        /// <summary>
        /// Reapplies the Id and variable name before re-adding, matching the order in Execute, so
        /// the node re-enters the tree with the same values it had after the first run.
        /// </summary>
        public void Redo()
        {
            if (_changeIdCommand != null)
            {
                _changeIdCommand.Redo();
            }

            if (_setVariableNameCommand != null)
            {
                _setVariableNameCommand.Redo();
            }

            _DoAdd();
        }

        public void Execute()
        {
            // For example, dragging a radio button element onto the question that already contains
            // it sets _cancel, and nothing below runs.
            if (_node is IRadioButtonElement && _node.IsChildOf(_target))
            {
                _cancel = true;
            }

            if (!_cancel)
            {
                // The new Id comes from the target's CreateUniqueIdForNode and is applied through
                // SetValueCommand on the Id property, so the change can be undone.
                if (!_target.IsIdUnique(_node.Id))
                {
                    _changeIdCommand = new SetValueCommand(_node, _target.CreateUniqueIdForNode(_node), "Id");
                    _changeIdCommand.Execute();
                }

                if (_nodeIsNew)
                {
                    var inputElement = _node as IInputElement;
                    if (inputElement != null)
                    {
                        _setVariableNameCommand = new SetVariableNameCommand(inputElement, true);
                        _setVariableNameCommand.Execute();
                    }
                }

                _DoAdd();
            }
        }

        public bool ModifiesState
        {
            get { return !_cancel; }
        }

        #endregion

        /// <summary>
        /// Walks up to the root node. A Questionnaire root supplies its FormDataTargetNamespace,
        /// and any other root gives the default namespace's root prefix.
        /// </summary>
        private static string GetTargetNamespace(INode node)
        {
            if (node.Parent != null)
            {
                return GetTargetNamespace(node.Parent);
            }

            var nodeAsQuestionnaire = node as Questionnaire;
            if (nodeAsQuestionnaire != null)
            {
                return nodeAsQuestionnaire.FormDataTargetNamespace;
            }

            return NamespaceProviderFactory.NamespaceProvider.CreateDefaultNamespace().RootNamespacePrefix;
        }

        /// <summary>
        /// Recurses depth first, so grandchildren are removed from the component container before
        /// their parents; the controls stay in their Controls collections.
        /// </summary>
        private static void RemoveChildren(Control control, IContainer container)
        {
            if (control.HasChildren)
            {
                foreach (Control childControl in control.Controls)
                {
                    RemoveChildren(childControl, container);
                    container.Remove(childControl);
                }
            }
        }

        private void _DoAdd()
        {
            // An index at or past the end appends through the target's Add, and a negative index
            // inserts at 0. For example, with three children, index 5 appends and index -1 inserts
            // first.
            if (_target.Children.Count <= _index)
            {
                _target.Add(_node);
            }
            else
            {
                _target.Children.Insert(_index >= 0? _index: 0, _node);
            }

            if (_layoutContainer != null)
            {

                if (_layoutContainer.Site != null)
                {
                    var container = _layoutContainer.Site.Container;

                    foreach (ILayoutElement layoutElement in _layoutElements)
                    {
                        var control = layoutElement as Control;
                        if (control != null)
                        {
                            var layoutContainerControl = (Control) _layoutContainer;

                            // Controls already hosted by the layout container are skipped, which
                            // keeps a repeated add from registering them twice.
                            if (layoutContainerControl.Controls.IndexOf(control) < 0)
                            {
                                container.Add(control);
                                layoutContainerControl.Controls.Add(control);
                                AddChildren(control, container);
                            }
                        }
                        else
                        {
                            container.Add(layoutElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last row of a group or page layout element, and 0 for any other control.
        /// </summary>
        private static int GetLowestPoint(Control control)
        {
            {
                var groupLayoutElement = control as GroupLayoutElement;
                if (groupLayoutElement != null)
                {
                    return groupLayoutElement.GetLastRow();
                }
            }
            {
                var page = control as PageLayoutElement;
                if (page != null)
                {
                    return page.GetLastRow();
                }
            }
            return 0;
        }

        /// <summary>
        /// Each unsited child is taken out of its parent, added to the container, put back and
        /// restored to index i, so its position in the Controls collection is kept. Sited children
        /// and their descendants are left alone.
        /// </summary>
        private static void AddChildren(Control control, IContainer container)
        {
            if (control.HasChildren)
            {
                for (var i = 0; i < control.Controls.Count; i++)
                {
                    var childControl = control.Controls[i];
                    if (childControl.Site == null)
                    {
                        control.Controls.Remove(childControl);
                        container.Add(childControl);
                        control.Controls.Add(childControl);
                        control.Controls.SetChildIndex(childControl, i);
                        AddChildren(childControl, container);
                    }
                }
            }
        }

        public override string ToString()
        {
            return string.Format("AddItemCommand: node='{0}', target='{1}', index='{2}'", _node, _target, _index);
        }
    }
}
