/*
 * Adds an interview step to a parent node as an aggregate of two sub-commands. The first inserts
 * the given data collection activity, together with a new signing activity from the factory, at
 * the requested index. The second links the two activities through AddPredecessorCommand. Both
 * sub-commands are queued in that order in Execute and then run by the base aggregate.
 */
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class AddInterviewStepCommand : AbstractAggregateCommand
    {
        private readonly IDataCollectionActivity _dataCollectionActivity;
        private readonly INodeFactory _factory;
        private readonly int _index;
        private readonly INode _parent;

        /// <summary>
        /// A null parent, activity or factory throws ArgumentNullException, while the index is
        /// stored without any range check.
        /// </summary>
        public AddInterviewStepCommand(INode parent, IDataCollectionActivity dataCollectionActivity, int index,
                                       INodeFactory factory)
        {
            if (parent == null)
            {
                throw new System.ArgumentNullException("parent");
            }
            if (dataCollectionActivity == null)
            {
                throw new System.ArgumentNullException("dataCollectionActivity");
            }
            if (factory == null)
            {
                throw new System.ArgumentNullException("factory");
            }

            _parent = parent;
            _dataCollectionActivity = dataCollectionActivity;
            _index = index;
            _factory = factory;
        }

        public override void Execute()
        {
            // The signing activity is created here rather than in the constructor, so none exists
            // until Execute runs.
            var signingActivity = _factory.CreateSigningActivity();
            var nodes = new NodeCollection();
            nodes.Add(_dataCollectionActivity);
            nodes.Add(signingActivity);
            Commands.Add(new AddItemsCommand(nodes, _parent, _index, true));
            Commands.Add(new AddPredecessorCommand(_dataCollectionActivity, signingActivity, true));
            base.Execute();
        }
    }
}
