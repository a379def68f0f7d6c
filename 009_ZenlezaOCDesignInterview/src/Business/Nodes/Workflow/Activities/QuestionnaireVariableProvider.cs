/*
 * Indexes a questionnaire's elements by project variable name, walking nodes in preorder and
 * skipping those without a variable. When two elements share a variable, the first one visited is
 * kept. Lookups return null for unknown names.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    class QuestionnaireVariableProvider
    {
        /// <summary>
        /// Keys compare case-sensitively with the default string comparer.
        /// </summary>
        private readonly Dictionary<string, IElement> elements = new Dictionary<string,IElement>();

        public QuestionnaireVariableProvider(IQuestionnaire questionnaire)
        {
            if (questionnaire == null)
            {
                throw new ArgumentNullException("questionnaire");
            }

            foreach (INode node in questionnaire.Preorder)
            {
                IElement element = node as IElement;

                if (element != null)
                {
                    string projectVariable = element.GetProjectVariableForSchemaGeneration();
                    if (projectVariable != null && !elements.ContainsKey(projectVariable))
                    {
                        elements.Add(projectVariable, element);
                    }
                }
            }
        }

        public List<string> GetAllProjectVariables()
        {
            // Returns a copy, so callers may change the list without touching the index.
            return new List<string>(elements.Keys);
        }

        public IElement GetElementByProjectVariable(string variableName)
        {
            IElement element;

            if (elements.TryGetValue(variableName, out element))
            {
                return element;
            }
            return null;
        }
    }
}
