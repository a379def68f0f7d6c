using System.Collections;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    /// <summary>
    /// Deletes the components selected on a layout design surface: the questionnaire elements
    /// behind the selected layout elements are removed from the model (which takes their layout
    /// with them), as one step that undo brings back.
    /// </summary>
    public class RemoveComponentsCommand : IUndoableCommand
    {
        private readonly CommandStack _commandStack = new CommandStack();
        private readonly ICollection _components;

        public RemoveComponentsCommand(ICollection components)
        {
            _components = components;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        public void Execute()
        {
            NodeCollection nodes = new NodeCollection();
            foreach (object component in _components)
            {
                ILayoutElement element = component as ILayoutElement;
                // The page itself stands on the surface as its root; it is not removed here.
                if (element != null && !(element is ILayoutRoot) && element.BaseElement != null && nodes.IndexOf(element.BaseElement) < 0)
                {
                    nodes.Add(element.BaseElement);
                }
            }
            foreach (INode node in nodes)
            {
                _commandStack.Execute(new RemoveItemsCommand(node));
            }
        }

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            while (_commandStack.CanUndo)
            {
                _commandStack.Undo();
            }
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            while (_commandStack.CanRedo)
            {
                _commandStack.Redo();
            }
        }
    }
}
