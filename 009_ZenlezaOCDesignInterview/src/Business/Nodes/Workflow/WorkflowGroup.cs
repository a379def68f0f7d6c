/*
 * Makes a workflow node that accepts only activity types as children, allows any child to be
 * removed and sends visitors to VisitGroup; its id and serialized state are handled by
 * WorkflowItemBase.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// Group of activities inside a transaction; it holds activities only.
    /// </summary>
    [Serializable]
    public class WorkflowGroup : WorkflowItemBase, IWorkflowGroup
    {
        public WorkflowGroup()
        {
        }

        public WorkflowGroup(string id)
            : base(id)
        {
        }

        /// <summary>
        /// Deserialization constructor: it passes the stored state to WorkflowItemBase, so a
        /// serialized group is restored through this path.
        /// </summary>
        protected WorkflowGroup(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override bool CanAdd(Type o)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            // Checks a type, not an instance: an activity class or any other type implementing
            // IActivity passes.
            return typeof(IActivity).IsAssignableFrom(o);
        }

        public override bool CanRemove(INode childnode)
        {
            return true;
        }

        public override bool CanRemove(NodeCollection childNodes)
        {
            return true;
        }

        public override void Accept(IWorkflowNodeVisitor nodeVisitor)
        {
            nodeVisitor.VisitGroup(this);
        }

        public override string GetNodeTypeId()
        {
            return NodeTypeIds.WorkflowGroup;
        }

        /// <summary>
        /// No script arguments.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            yield break;
        }
    }
}
