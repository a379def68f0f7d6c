/*
 * Splits a full project variable on "." and parses each segment, in order, into a linked list of
 * ProjectVariablePartData, which SchemaGeneration walks from first to last.
 */
using System;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    public class ProjectVariableReader
    {
        public ProjectVariableReader(string projectVariable)
        {
            FullprojectVariable = projectVariable;
            // StringSplitOptions.None keeps empty segments, so "A..B" yields a part with an empty
            // Name. A segment that fails to parse makes this constructor throw.
            string[] variableParts = FullprojectVariable.Split(new string[] { "." }, StringSplitOptions.None);

            VariablePartLinkedList = new LinkedList<ProjectVariablePartData>();
            ProjectVariablePartData variablePartData;
            foreach (string variablePart in variableParts)
            {
                variablePartData = new ProjectVariablePartData(variablePart);
                VariablePartLinkedList.AddLast(variablePartData);
            }
        }

        public string FullprojectVariable { get; private set; }

        public LinkedList<ProjectVariablePartData> VariablePartLinkedList { get; private set; }
    }
}
