/*
 * Removes one node from its owner and, when layout is involved, takes the node's layout elements
 * out of the owning design surface; Undo puts both back. The constructor resolves what is actually
 * removed. An option of a radio button may be widened to the whole radio button element, or the
 * command may be cancelled outright, which makes CanUndo, CanRedo and ModifiesState false. Execute
 * records the child position and delegates to _DoRemove, which Redo also calls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Commands {
    public class RemoveItemCommand : IUndoableCommand {
        private readonly ILayoutContainer _layoutContainer;
        private readonly ILayoutElement[] _layoutElements;
        private readonly INode _node;
        private readonly INode _owner;
        private bool _cancel;
        private int _position;

        public RemoveItemCommand(INode node, INode owner) {
            if (node == null) {
                throw new ArgumentNullException("node");
            }
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            var element = node as ILayoutable;
            var layoutableContainer = owner as ILayoutableContainer;

            // An option removed from a layoutable container stands for its radio button element,
            // so node becomes the option's parent and that element's layout elements are used.
            if (node is IRadioButtonOption && owner is ILayoutableContainer) {
                node = node.Parent;
                element = (IRadioButtonElement) node;
            }

            if ((element != null) && (layoutableContainer != null)) {
                _layoutElements = element.GetLayoutElements();
                _layoutContainer = layoutableContainer.CoreLayoutElement;
            } else if (element is IRadioButtonOption && owner is IRadioButtonElement) {
                // With more than two options only that option goes, and its layout elements leave
                // the container of the radio button's parent. With two or fewer, the whole radio
                // button element is removed from its own parent instead, and with no parent the
                // command cancels.
                if (owner.Children.Count > 2) {
                    _layoutElements = element.GetLayoutElements();
                    _layoutContainer = ((ILayoutableContainer) owner.Parent).CoreLayoutElement;
                } else {
                    node = owner;
                    owner = owner.Parent;
                    if (owner == null) {
                        _cancel = true;
                    } else {
                        _layoutElements = ((ILayoutable) node).GetLayoutElements();
                        _layoutContainer = _layoutContainer = ((ILayoutableContainer) owner).CoreLayoutElement;
                    }
                }
            }
            _node = node;
            _owner = owner;
        }

        #region IUndoableCommand Members

        public bool CanUndo() {
            return !_cancel;
        }

        public bool CanRedo() {
            return !_cancel;
        }

        public void Undo() {
            _owner.Children.Insert(_position, _node);
            if (_layoutContainer != null) {
                IContainer container = _layoutContainer.Site.Container;
                foreach (ILayoutElement layoutElement in _layoutElements) {
                    container.Add(layoutElement);
                    if (layoutElement is Control) {
                        ((Control) _layoutContainer).Controls.Add((Control) layoutElement);
                        AddChildren((Control) layoutElement, container);
                    }
                }
            }
        }

        public void Redo() {
            _DoRemove();
        }

        #endregion

        #region ICommand Members

        public void Execute() {
            // A radio button element that is not under the owner cancels the command, so Execute
            // changes nothing and the command reports no state change.
            if (_node is IRadioButtonElement && !_node.IsChildOf(_owner)) {
                _cancel = true;
            }

            if (!_cancel) {
                // The position is captured before removal so that Undo can reinsert the node at
                // the same index.
                _position = _owner.Children.IndexOf(_node);
                _DoRemove();
            }
        }

        public bool ModifiesState {
            get { return !_cancel; }
        }

        #endregion

        private void _DoRemove() {
            if (_layoutContainer != null) {
                IContainer container = _layoutContainer.Site.Container;
                foreach (ILayoutElement layoutElement in _layoutElements) {
                    var control = layoutElement as Control;
                    if (control != null) {
                        var container2 = (Control) _layoutContainer;
                        // Controls no longer in the layout container's Controls are skipped, so a
                        // second removal of the same element changes nothing.
                        if (container2.Controls.IndexOf(control) >= 0) {
                            RemoveChildren(control, container);
                            container2.Controls.Remove(control);
                            container.Remove(layoutElement);
                        }
                    } else {
                        // Layout elements that are not controls are removed only from the site's
                        // container.
                        container.Remove(layoutElement);
                    }
                }
            }
            _owner.Children.Remove(_node);
        }

        /// <summary>
        /// Depth first: each descendant is removed from the site's container after its own
        /// children, while staying inside its parent control.
        /// </summary>
        private static void RemoveChildren(Control control, IContainer container) {
            if (control.HasChildren) {
                foreach (Control childControl in control.Controls) {
                    RemoveChildren(childControl, container);
                    container.Remove(childControl);
                }
            }
        }

        private static void AddChildren(Control control, IContainer container) {
            if (control.HasChildren) {
                for (int i = 0; i < control.Controls.Count; i++) {
                    Control childControl = control.Controls[i];
                    // Only children without a site are re-added: each is taken out of its parent,
                    // added to the container, put back and returned to index i, so the control
                    // order is unchanged.
                    if (childControl.Site == null) {
                        control.Controls.Remove(childControl);
                        container.Add(childControl);
                        control.Controls.Add(childControl);
                        control.Controls.SetChildIndex(childControl, i);
                        AddChildren(childControl, container);
                    }
                }
            }
        }
    }
}
