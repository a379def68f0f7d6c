/*
 * Workflow activity of type "script" that carries no settings of its own: it adds no serialized
 * fields, supplies no script arguments, ignores templates and always asks for its step to be
 * closed automatically. Visitors reach it through VisitScriptActivity, and its property hook
 * singles out two property names for the base class.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Design;
    using System.Runtime.Serialization;
    using System.Windows.Forms.Design;

    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Common.Icons;
    using Zenleza.OC.Design.Interview.Business;
    using Zenleza.OC.Design.Interview.Business.Nodes;
    using Zenleza.OC.Design.Interview.Business.Conversion;
    using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
    using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
    using Zenleza.OC.Design.Interview.Interface.Nodes;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

    [Serializable]
    internal class ScriptActivity : ActivityBase, IScriptActivity
    {

        #region Construction

        public ScriptActivity() : base()
        {
        }

        #endregion Construction

        #region Runtime serialization/deserialization

        /// <summary>
        /// Everything is restored by the base constructor; this class has no fields to read.
        /// </summary>
        protected ScriptActivity(SerializationInfo info, StreamingContext context) : base (info, context)
        {
            return;
        }

        #endregion  

        #region INode Members

        public override string GetNodeTypeId()
        {
            return "script";
        }

        #endregion

        #region Visitor

        public override void Accept(IWorkflowNodeVisitor nodeVisitor)
        {
            nodeVisitor.VisitScriptActivity(this);
        }

        #endregion

        #region IWorkflowNode members

        /// <summary>
        /// There is nothing to apply, so forceOverwrite has no effect.
        /// </summary>
        public override void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite)
        {
            return;
        }

        /// <summary>
        /// Get a value indicating whether the associated step should be closed automatically
        /// by the implementation of this Activity when it is complete.
        /// </summary>
        /// <returns></returns>
        public override bool GetAttemptAutoClose()
        {
            return true; // Always.
        }

        #endregion

        #region IScriptActivity Members
        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            // Yields an empty sequence rather than null, so callers can enumerate the result
            // directly.
            yield break;
        }
        #endregion IScriptActivity Members

        /// <summary>
        /// Returns true for the InterviewId and ScriptBehaviour properties and false for any other
        /// name; readOnly and the attribute list are left untouched, so what the result means is
        /// decided by the caller in the base class.
        /// </summary>
        protected override bool OnPropertyConstructing(System.Reflection.PropertyInfo property, ref bool readOnly, List<Attribute> properties)
        {
            switch (property.Name)
            {
                case "InterviewId":
                    return true;
                case "ScriptBehaviour":
                    return true;
                default:
                    return false;
            }
        }

    }
}
