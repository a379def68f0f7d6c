/*
 * Defines a workflow step, with node type "streameractivity", that passes no arguments to its
 * script.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    class ShowStreamerActivity : ActivityBase
    {
        public override string GetNodeTypeId()
        {
            return "streameractivity";
        }

        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            yield break;
        }

        /// <summary>
        /// Answers true for the ScriptBehaviour property and leaves every other property to the
        /// base class, whose meaning of the result applies.
        /// </summary>
        protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<System.Attribute> properties)
        {
            switch (property.Name)
            {
                case "ScriptBehaviour":
                    return true;
                default:
                    return base.OnPropertyConstructing(property, ref readOnly, properties);
            }
        }
    }
}
