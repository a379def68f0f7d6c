/*
 * Builds XML schema objects in the caller's schema set from the project variables of a
 * questionnaire. The variables are sorted, and attribute variables are validated before any
 * generation starts. Each variable bound to a label or a non-image input element is then parsed
 * into segments. Its namespace prefixes are registered, and its segments are walked in order:
 * non-final segments become groups, or complex-type elements when an attribute follows, and the
 * final segment becomes an element or an attribute. The name produced for each segment is stored
 * as ParentElementName in the data used for the next segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using System.Xml.Schema;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Schema
{
    internal static class SchemaGeneration
    {
        public static void GenerateSchema(IQuestionnaire questionnaire, SchemaGenerationData generationData)
        {
            if (questionnaire == null)
            {
                throw new ArgumentNullException("questionnaire");
            }

            QuestionnaireVariableProvider variableProvider = new 
                QuestionnaireVariableProvider(questionnaire);

            List<string> variables = variableProvider.GetAllProjectVariables();
            // List.Sort with the default string comparer fixes the order in which variables are
            // processed, and so the order of calls into the generators.
            variables.Sort(); //order variables alphabetically!
            // Runs over the whole set first, so a misplaced attribute in any variable throws
            // before anything is added to the schema set. Only variables containing ".@" are
            // checked; a case like "@A.B" is caught later, inside the segment loop.
            ValidateAttributeProjectVariables(GetAttributeProjectVariables(variables));

            IElement inputElement;
            ProjectVariableReader pvReader;
            LinkedListNode<ProjectVariablePartData> currentPvPart;
            SchemaGenerationData tempData;
            foreach (string variable in variables)
            {
                //Schema generation should only take place for label and input control elements, except image elements.
                inputElement = variableProvider.GetElementByProjectVariable(variable);
                if (inputElement is LabelElement || (inputElement is InputElementBase && !(inputElement is ImageElement)))
                {
                    // The catch swallows any parse failure, including the bracket and int.Parse
                    // errors, and skips the variable without generating anything.
                    try
                    {
                        pvReader = new ProjectVariableReader(variable);
                    }
                    catch
                    {
                        //Raw variables (e.g. Signature) also end up here. Project variable Parsing fails, but that is OK.
                        continue;
                    }

                    // Prefixes from every segment are handed to the repository before any segment
                    // is generated. The same prefix is passed again for each variable that uses
                    // it.
                    foreach (ProjectVariablePartData pvPart in pvReader.VariablePartLinkedList)
                    {
                        if (!string.IsNullOrEmpty(pvPart.NamePrefix))
                        {
                            generationData.NamespaceRepository.AddMappingIfNotFound(pvPart.NamePrefix);
                        }
                    }

                    currentPvPart = pvReader.VariablePartLinkedList.First;

                    // Fresh data for each variable shares the schema set and namespace repository
                    // but starts from the caller's ParentElementName. Updates made while walking
                    // this variable therefore never reach generationData or the next variable.
                    tempData = new SchemaGenerationData
                    {
                        SchemaSet = generationData.SchemaSet,
                        ParentElementName = generationData.ParentElementName,
                        NamespaceRepository = generationData.NamespaceRepository
                    };
                    
                    while (currentPvPart != null)
                    {
                        // Segments with an empty Name, as from "A..B", "ns:" or "[2]", are skipped
                        // without generating anything or changing the parent.
                        if (string.IsNullOrEmpty(currentPvPart.Value.Name))
                        {
                            currentPvPart = currentPvPart.Next;
                            continue;
                        }
                        if (currentPvPart.Next != null)
                        {
                            // Reached by variables that validation did not cover, for example
                            // "@A.B", which contains no ".@". This throw is outside the try and
                            // leaves GenerateSchema.
                            if (currentPvPart.Value.IsAttribute)
                            {
                                throw new InvalidProjectVariableException(variable,
                                    "attributes has to be the last part of a project variable");
                            }
                            if (currentPvPart.Next.Value.IsAttribute)
                            {
                                /*
                                 * If the element is being used as a group (e.g. PERSON.@PersonID) then
                                 * make sure is being generated as a group (because if there is a
                                 * variable in the same project group with the same name 
                                 * (e.g. PERSON.@PersonID & PERSON as label), but the variable projects
                                 * a different datatype, then make sure the variable is generated
                                 * as an element of a complex type with
                                 * simple content (e.g. PERSON = <PERSON>value</PERSON>) 
                                 */
                                if (IsThisAnElement(currentPvPart.Value.VariablePart, variables))
                                {
                                    GenerateElement(inputElement, currentPvPart, tempData, true);
                                }
                                else
                                {
                                    GenerateGroup(currentPvPart, tempData);
                                }
                            }
                            else
                            {
                                GenerateGroup(currentPvPart, tempData);
                            }
                        }
                        else
                        {
                            // Also handles a final attribute segment, which GenerateElement routes
                            // to the attribute generator.
                            GenerateElement(inputElement, currentPvPart, tempData, false);
                        }

                        currentPvPart = currentPvPart.Next;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any variable without ".@" has the raw segment text, prefix and
        /// index included, in a non-final position; otherwise it returns true. Single-segment
        /// variables never match, because their loop runs zero times.
        /// </summary>
        private static bool IsThisAnElement(string part, List<string> variables)
        {
            List<string> nonAttributes = variables.FindAll(delegate(string v) { return !v.Contains(".@"); });
            string[] pvParts;
            foreach (string nonAttribute in nonAttributes)
            {
                pvParts = nonAttribute.Split('.');
                for (int i = 0; i < pvParts.Length - 1; i++)
                {
                    if (pvParts[i].Equals(part))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static void GenerateElement(IElement inputElement, LinkedListNode<ProjectVariablePartData> pvPartData,
            SchemaGenerationData currentGenerationData, bool makeItComplexType)
        {
            // An attribute segment is always last and reaches this method only through the
            // final-segment branch; if it is the only segment it has no owner and is skipped.
            if (pvPartData.Value.IsAttribute)
            {
                if (pvPartData.Previous == null)
                {
                    return;
                }
                AttributeSchemaGenerator generator = new AttributeSchemaGenerator(currentGenerationData);
                // The previous segment is passed as the attribute's owner. ParentElementName is
                // left unchanged because nothing follows an attribute.
                generator.GenerateSchema(pvPartData.Value, pvPartData.Previous.Value, inputElement);
            }
            else
            {
                ElementSchemaGenerator generator = new ElementSchemaGenerator(currentGenerationData);
                if (makeItComplexType)
                {
                    XmlQualifiedName elementName = generator.GenerateSchema(pvPartData.Value, inputElement);
                    // Looks up the element just generated by its returned name, so it can be
                    // converted to a complex type with simple content. It then becomes the parent
                    // for the attribute segment that follows.
                    XmlSchemaElement element = (XmlSchemaElement)XmlSchemaSetUtilities.GetSchemaObjectFromSchemaSet(currentGenerationData.SchemaSet, elementName);
                    XmlSchemaSetUtilities.GenerateComplexTypeWithSimpleContent(element);
                    currentGenerationData.ParentElementName = elementName;
                }
                else
                {
                    currentGenerationData.ParentElementName = generator.GenerateSchema(pvPartData.Value, inputElement);
                }
            }
        }

        private static void GenerateGroup(LinkedListNode<ProjectVariablePartData> pvPartData, 
            SchemaGenerationData currentGenerationData)
        {
            GroupSchemaGenerator generator = new GroupSchemaGenerator(currentGenerationData);
            // Groups are not bound to a form element, so no element is passed. The returned group
            // name becomes the parent for the following segments.
            currentGenerationData.ParentElementName = generator.GenerateSchema(
                pvPartData.Value, null);
        }

        private static void ValidateAttributeProjectVariables(IEnumerable<string> variables)
        {
            string[] pvParts;
            foreach (string variable in variables)
            {
                pvParts = variable.Split('.');
                for (int i = 0; i < pvParts.Length - 1; i++)
                {
                    if (pvParts[i].StartsWith("@"))
                    {
                        throw new InvalidProjectVariableException(variable,
                            "attributes has to be the last part of a project variable");
                    }
                }
            }
        }

        private static List<string> GetAttributeProjectVariables(List<string> variables)
        {
            // Selects by the substring ".@", so a variable that is only "@X" is not included.
            return variables.FindAll(delegate(string v) { return v.Contains(".@"); }).ToList();
        }
    }

    /// <summary>
    /// Some Schema Generation data
    /// </summary>
    public class SchemaGenerationData
    {
        /// <summary>
        /// Shared by reference with every temporary copy made in GenerateSchema, so all generated
        /// objects land in this one set.
        /// </summary>
        public XmlSchemaSet SchemaSet;
        /// <summary>
        /// Rewritten after each generated segment. Callers should set it to the root parent before
        /// calling GenerateSchema.
        /// </summary>
        public XmlQualifiedName ParentElementName;
        /// <summary>
        /// Shared by reference; prefixes are registered here before their segments are generated.
        /// </summary>
        public SchemaNamespaceRepository NamespaceRepository;
    }
}
