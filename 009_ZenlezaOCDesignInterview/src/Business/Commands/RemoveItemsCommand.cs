/*
 * Removes a set of nodes from a source node and then clears references to them elsewhere on the
 * same page, keeping every step as a child command of the aggregate. Execute first runs one
 * RemoveItemCommand per node against the source. Then, if RemoveReferences is true, it walks the
 * containing page in preorder and hands this visitor to each node. The visitor methods for text
 * boxes, codepickers, check boxes, drop-downs and radio buttons null out mappings or default
 * options that point into the removed subtrees, executing each SetValueCommand at once, adding it
 * to Commands and recording a message. The other element kinds are left alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class RemoveItemsCommand : AbstractAggregateCommand, NodeVisitor
    {
        /// <summary>
        /// Used as a set: each node is both key and value, so IsRemoved can look it up by key. A
        /// node listed twice in the input makes Hashtable.Add throw ArgumentException in the
        /// constructor.
        /// </summary>
        private readonly Hashtable _nodesToRemove;
        protected INode source;
        /// <summary>
        /// When true, the default, Execute also scans the page for references. The internal
        /// RemoveReferences property can switch it off so that only the nodes themselves are
        /// removed.
        /// </summary>
        private bool removeReferences = true;

       public RemoveItemsCommand(NodeCollection nodesToRemove, INode source)
       {
           if (nodesToRemove == null)
           {
               throw new ArgumentNullException("nodesToRemove");
           }
           if (source == null)
           {
               throw new ArgumentNullException("source");
           }

           // Capacity is sized to the number of input nodes.
           _nodesToRemove = new Hashtable(nodesToRemove.Count);
           foreach (INode node in nodesToRemove)
           {
               _nodesToRemove.Add(node, node);
           }

           this.source = source;
       }

        /// <summary>
        /// Single-node form: the source is the node's own parent.
        /// </summary>
        public RemoveItemsCommand(INode nodeToRemove)
        {
            source = nodeToRemove.Parent;
            _nodesToRemove = new Hashtable {{nodeToRemove, nodeToRemove}};
        }

        internal bool RemoveReferences
        {
            get { return removeReferences; }
            set { removeReferences = value; }
        }

        #region Properties
        #region Source

        public INode Source {
            get { return source; }
            set { source = value; }
        }

        #endregion Source
        #endregion Properties

        #region Visitor methodes

        #region ITextBoxElement

        /// <summary>
        /// Clears the picker's Map when it targets a removed node or anything inside one. The
        /// SetValueCommand is executed here and then stored, so it is undone together with the
        /// removals.
        /// </summary>
        public object Visit(ITextBoxElement node, params object[] parameters)
        {
            // The checks short-circuit, so IsRemoved is only called with a non-null map.
            if (node.Picker != null && node.Picker.Map != null && IsRemoved(node.Picker.Map))
            {
                SetValueCommand setValueCommand = new SetValueCommand(node.Picker, null, "Map");
                setValueCommand.Execute();
                Commands.Add(setValueCommand);
                AddMessage(node, "The picker mapping was removed because the target of the mapping was removed.");
            }
            return null;
        }

        #endregion ITextBoxElement

        #region IHeaderElement

        object NodeVisitor.Visit(IHeaderElement node, params object[] parameters)
        {
            return null;
        }

        #endregion
        #region IDividerElement
        object NodeVisitor.Visit(IDividerElement node, params object[] parameters)
        {
            return null;
        } 
        #endregion
        #region IHelpTextElement
        object NodeVisitor.Visit(IHelpTextElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region ICheckBoxElement

        /// <summary>
        /// Check boxes, drop-downs and radio buttons share the same default-option reset in
        /// VisitISymbolicInputElement.
        /// </summary>
        object NodeVisitor.Visit(ICheckBoxElement node, params object[] parameters)
        {
            VisitISymbolicInputElement(node);
            return null;
        }

        #endregion
        #region IOption
        object NodeVisitor.Visit(IOption node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region IDropDownElement
        object NodeVisitor.Visit(IDropDownElement node, params object[] parameters)
        {
            VisitISymbolicInputElement(node);
            return null;
        }
        #endregion
        #region IRadioButtonElement
        object NodeVisitor.Visit(IRadioButtonElement node, params object[] parameters)
        {
            VisitISymbolicInputElement(node);
            return null;
        }
        #endregion
        #region IVariableElement
        object NodeVisitor.Visit(IVariableElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region ILabelElement
        object NodeVisitor.Visit(ILabelElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region ILinkElement
        object NodeVisitor.Visit(ILinkElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region IStreamerElement
        object NodeVisitor.Visit(IStreamerElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region ITextAreaElement
        object NodeVisitor.Visit(ITextAreaElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region ICodepicker

        /// <summary>
        /// A codepicker can hold two kinds of reference: its PositionElement, and one Element per
        /// entry in Mapping. Each is cleared on its own with its own message, so one codepicker can
        /// yield several SetValueCommands.
        /// </summary>
        object NodeVisitor.Visit(ICodepickerElement node, params object[] parameters)
        {
            if (node.PositionElement != null && IsRemoved(node.PositionElement))
            {
                SetValueCommand setValueCommand = new SetValueCommand(node, null, "PositionElement");
                setValueCommand.Execute();
                Commands.Add(setValueCommand);
                AddMessage(node, "The positioning element mapping was removed because the target of the mapping was removed.");
            }

            foreach (IMap map in node.Mapping)
            {
                if (map.Element != null && IsRemoved(map.Element))
                {
                    SetValueCommand setValueCommand = new SetValueCommand(map, null, "Element");
                    setValueCommand.Execute();
                    Commands.Add(setValueCommand);
                    AddMessage(node,
                               string.Format(
                                   "The mapping for field '{0}' on the codepicker was removed because the target of the mapping was removed.",
                                   map.Field));
                }
            }

            return null;
        }

        #endregion ICodepicker

        #region ISignAppletElement

        object NodeVisitor.Visit(ISignAppletElement node, params object[] parameters)
        {
            return null;
        }

        #endregion ISignAppletElement
        #region IButtonElement
        object NodeVisitor.Visit(IButtonElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region IIframeElement

        object NodeVisitor.Visit(IIFrameElement node, params object[] parameters)
        {
            return null;
        }

        #endregion IIframeElement
        #region IImageElement
        object NodeVisitor.Visit(IImageElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region IGroup
        object NodeVisitor.Visit(IGroup node, params object[] parameters)
        {
            return null;
        }
        #endregion
        #region IQuestionnaire

        object NodeVisitor.Visit(IQuestionnaire node, params object[] parameters)
        {
            return null;
        }

        #endregion IQuestionnaire
        #region IPage

        object NodeVisitor.Visit(IPage node, params object[] parameters)
        {
            return null;
        }

        #endregion IPage
        #region IHTMLElement

        object NodeVisitor.Visit(IHTMLElement node, params object[] parameters)
        {
            return null;
        }

        #endregion IHTMLElement
        #region IFileStoreElement

        object NodeVisitor.Visit(IFilestoreElement node, params object[] parameters)
        {
            return null;
        }

        #endregion IFileStoreElement
        #region IFileElement

        object NodeVisitor.Visit(IFileElement node, params object[] parameters)
        {
            return null;
        }

        #endregion IFileElement

        #region IDynamicDropDownElement

        object NodeVisitor.Visit(IDynamicDropDownElement nod, params object[] parameters)
        {
            return null;
        }

        #endregion IDynamicDropDownElement

        #region IAnnotationElement

        object NodeVisitor.Visit(IAnnotationElement node, params object[] parameters)
        {
            return null;
        }

        #endregion IAnnotationElement

        /// <summary>
        /// Removal has to come before the reference scan, because VisitISymbolicInputElement tests
        /// whether the default option is still among the element's children, and that is only false
        /// once the nodes are detached.
        /// </summary>
        public override void Execute()
        {
            foreach (Object nodeToRemove in _nodesToRemove.Keys)
            {
                // Every node is removed from the same source. The order follows Hashtable key
                // enumeration, not the order of the input collection.
                RemoveItemCommand removeItemCommand = new RemoveItemCommand((INode)nodeToRemove, source);
                removeItemCommand.Execute();
                Commands.Add(removeItemCommand);
            }

            #region find and remove all references to the removed nodes and their children
            if (this.RemoveReferences)
            {
                // The page is looked up from the source rather than from the removed nodes. If the
                // source has no containing page, no references are cleared.
                IPage page = source.FindContainingPage();
                if (page != null)
                {
                    // Preorder yields the page node and its descendants, and each one is visited
                    // in turn.
                    IEnumerator<INode> iter = (page as INode).Preorder.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        iter.Current.Accept(this);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Rather than consulting the removal set, this resets any DefaultOption that is not a
        /// direct child of the element, whatever the reason it is missing.
        /// </summary>
        private void VisitISymbolicInputElement(ISymbolicInputElement node)
        {
            if (node.DefaultOption != null && !node.Children.Contains(node.DefaultOption))
            {
                SetValueCommand setValueCommand = new SetValueCommand(node, null, "DefaultOption");
                setValueCommand.Execute();
                Commands.Add(setValueCommand);
                AddMessage(node, "The default option was reset because the option was removed from the tree");
            }
        }

        /// <summary>
        /// Returns true when the target is one of the removed nodes or appears in the preorder of
        /// any of them. For example, if group G holds text box T and only G is removed, a
        /// codepicker mapped to T is caught: T is not a key, but it shows up in G.Preorder. A
        /// direct key hit is found by hash lookup. Otherwise every removed subtree is walked, so
        /// the cost of each call grows with the total size of the removed subtrees.
        /// </summary>
        private bool IsRemoved(object target)
        {
            if (_nodesToRemove.ContainsKey(target))
            {
                return true;
            }
            foreach (INode removed in _nodesToRemove.Keys)
            {
                foreach (INode child in removed.Preorder)
                {
                    // The static object.Equals accepts null on either side before comparing.
                    if (Equals(child, target))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion Visitor methodes
    }
}
