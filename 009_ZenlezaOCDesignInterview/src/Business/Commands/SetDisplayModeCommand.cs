/*
 * Changes a label element's DisplayMode as an aggregate command. Switching to Static on a label
 * that has children first queues a RemoveItemsCommand for those children, with the label as
 * source. The SetValueCommand is queued after it, and both are left to base.Execute.
 */
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class SetDisplayModeCommand : AbstractAggregateCommand
    {
        private readonly ILabelElement _label;
        private readonly DisplayModeChoices _newDisplayMode;

        public SetDisplayModeCommand(ILabelElement label, DisplayModeChoices newDisplayMode)
        {
            _label = label;
            _newDisplayMode = newDisplayMode;
        }

        public override void Execute()
        {
            if (_newDisplayMode == DisplayModeChoices.Static && _label.Children.Count > 0)
            {
                // The children are passed as a new NodeCollection built from them, and the label
                // is the source they are removed from.
                Commands.Add(new RemoveItemsCommand(new NodeCollection(_label.Children), _label));
            }
            Commands.Add(new SetValueCommand(_label, _newDisplayMode, "DisplayMode"));
            base.Execute();
        }
    }
}
