/*
 * Turns a project's tree of transactions, groups and activities into one XML element, and can run
 * that XML through an XSLT stylesheet into the export file. BuildProject walks the tree and calls
 * AddWorkFlowItemGeneric for every item. For activities it also calls AddActivityXmlExtraElement,
 * which embeds the questionnaire and summarises its pages, inputs and purpose effects. During the
 * walk, SeparatePurposes and AddPurposeStatusToDict append purpose names to the shared
 * _allPurposes list, so BuildProject can write the sorted PurposesList only after the walk is
 * done. TransformXsltExcel takes the built element afterwards and writes the result to
 * ExportFileName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.Xml.Linq;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter
{
    public class ExcelExportBuilder : BaseExporter
    {
        /// <summary>
        /// The output is Project, then
        /// Transactions/Transaction/Groups/Group/WorkflowItems/WorkflowItem, then PurposesList. A
        /// Groups element is written only for a transaction with children, and a WorkflowItems
        /// element only for a group with children.
        /// </summary>
        public XElement BuildProject(IProject iproject)
        {
            string[] listpurposes = null;
            XElement projectXml = CreateProjectBaseElementXml(iproject);

            IRole[] roles = iproject.GetRoles();

            //xml element voor transactielijst
            var transactionsXmlElement = new XElement("Transactions");

            // The element is attached before it is filled; XElement children are held by
            // reference, so later additions still appear in projectXml.
            projectXml.Add(transactionsXmlElement);

            // Each project child is cast to Transaction, each transaction child to WorkflowGroup
            // and each group child to IActivity; a child of any other type throws
            // InvalidCastException.
            foreach (Transaction transaction in ((INode)iproject).Children)
            {
                var transactionXmlElement = new XElement("Transaction");
                AddWorkFlowItemGeneric(transactionXmlElement, transaction, roles, listpurposes);

                if(transaction.Children.Count > 0)
                {
                    var groupsXmlElement = new XElement("Groups");
                    transactionXmlElement.Add(groupsXmlElement);

                    foreach (WorkflowGroup group in transaction.Children)
                    {
                        var groupXmlElement = new XElement("Group");
                        AddWorkFlowItemGeneric(groupXmlElement, group, roles, listpurposes);

                        if ((group.Children.Count!=0))
                        {
                            var activitiesXmlElement = new XElement("WorkflowItems");
                            groupXmlElement.Add(activitiesXmlElement);

                            foreach (IActivity activity in group.Children)
                            {
                                var activityXmlElement = new XElement("WorkflowItem");
                                AddWorkFlowItemGeneric(activityXmlElement, activity, roles, listpurposes);
                                AddActivityXmlExtraElement(activityXmlElement, activity);

                                activitiesXmlElement.Add(activityXmlElement);
                            }
                        }

                        groupsXmlElement.Add(groupXmlElement);
                    }
                }

                transactionsXmlElement.Add(transactionXmlElement);
            }
            // Sorting comes before Distinct, which keeps first occurrences in order, so the list
            // stays sorted; names that differ only in case stay separate entries. Example: B, A, B
            // gives A, B.
            string[] allPurposesList = _allPurposes.OrderBy(t => t).Distinct().ToArray();
            XElement purposesListXmlElement = new XElement("PurposesList");
            int totalNumberPurposes = allPurposesList.Count();
            if(totalNumberPurposes > 0)
            {
                for (int index = 0; index < totalNumberPurposes; index++)
                {
                    XElement purposeExElement = new XElement("Purpose", allPurposesList[index]);
                    // Index is the zero-based position in the sorted list, so A gets 0 and B gets
                    // 1.
                    purposeExElement.SetAttributeValue("Index", index);
                    purposesListXmlElement.Add(purposeExElement);
                }
            }
            // This is added even when empty, so PurposesList is always present.
            projectXml.Add(purposesListXmlElement);

            return projectXml;
			}

        /// <summary>
        /// Filled by SeparatePurposes and AddPurposeStatusToDict and never cleared, so a second
        /// BuildProject on the same instance also lists the purposes met in the first.
        /// </summary>
        private List<string> _allPurposes = new List<string>();
        public void TransformXsltExcel(XElement inputXml, XmlReader xsltinput)
        {
            // With a null stylesheet nothing is written and no file is created.
            if (xsltinput != null)
            {
                XslCompiledTransform trans = new XslCompiledTransform();
                trans.Load(xsltinput);
                // Creates or overwrites ExportFileName; the using block flushes and closes the
                // file after the transform.
                using (XmlWriter x = new XmlTextWriter(this.ExportFileName, System.Text.Encoding.UTF8))
                {
                    // The XML declaration is written before the transform output.
                    x.WriteStartDocument();                    
                    trans.Transform(inputXml.CreateReader(), x);
                }
            }
        }

        /// <summary>
        /// Appends, in this order: PurposeRule and Purposes (only for a non-empty rule),
        /// IdentityPath, Predecessors, PathGroup (only when the path has a dot), Roles, Scripts and
        /// Name.
        /// </summary>
        public void AddWorkFlowItemGeneric(XElement xmlElement, IWorkflowItem item, IRole[] roles, string[] listpurposes)
        {
            var purposeRulesXml = new XElement("PurposeRule", item.PurposeRule);
            if (!string.IsNullOrEmpty(item.PurposeRule))
            {
                xmlElement.Add(purposeRulesXml);
                xmlElement.Add(SeparatePurposes("Purposes", item.PurposeRule,true));
            }

            xmlElement.Add(new XElement("IdentityPath", item.IdentityPath));

            //Predecessor
            var predecessorElement = new XElement("Predecessors");
            // Splits the predecessors by CascadedReset into two comma-joined lists of identity
            // paths and drops the trailing comma from each. Example: cascaded T.A plus plain T.B
            // and T.C give PredecessorReset T.A and Predecessor T.B,T.C. With no predecessors the
            // Predecessors element stays empty.
            if (item.Predecessors.Count() > 0)
            {
                StringBuilder predecessor = new StringBuilder();
                StringBuilder cascadePredecessor = new StringBuilder();

                XElement predecessorXML = new XElement("Predecessor");
                XElement predecessorResetXML = new XElement("PredecessorReset");
                foreach (IPredecessor itemPedecessor in item.Predecessors)
                {
                    if (itemPedecessor.CascadedReset)
                    {
                        cascadePredecessor.Append(itemPedecessor.Predecessor.IdentityPath);
                        cascadePredecessor.Append(",");
                    }
                    else
                    {
                        predecessor.Append(itemPedecessor.Predecessor.IdentityPath);
                        predecessor.Append(",");
                    }
                }
                if (cascadePredecessor.Length > 0)
                {
                    cascadePredecessor.Remove(cascadePredecessor.Length - 1, 1);
                    predecessorResetXML.Value = cascadePredecessor.ToString();
                    predecessorElement.Add(predecessorResetXML);
                }
                if (predecessor.Length > 0)
                {
                    predecessor.Remove(predecessor.Length - 1, 1);
                    predecessorXML.Value = predecessor.ToString();
                    predecessorElement.Add(predecessorXML);
                }
            }
            xmlElement.Add(predecessorElement);
            //End Predecessor

            XElement rolesXml = new XElement("Roles");
            // PathGroup is the second dot-separated segment, so T1.G2.A3 yields G2; a path without
            // a dot adds no PathGroup.
            string[] path = item.IdentityPath.Split('.');
            if (path.Length > 1)
            {
                XElement pathGroup = new XElement("PathGroup", path[1]);
                xmlElement.Add(pathGroup);
            }
            // Writes one Role element per project role in the order GetRoles returns, so every
            // item lists the same roles in the same order.
            for (int i = 0; i < roles.Length; i++)
            {
                IPermissionBinding binding = item.GetPermissionBindingForRole(roles[i]);

                var xmlRoleElement = new XElement("Role", roles[i].Text);
                if(binding != null)
                {
                    IPermission[] permissions = binding.GetPermissions();

                    // Each permission overwrites both attributes, so only the last one in the
                    // array remains; a binding with no permissions leaves the Role without
                    // attributes.
                    foreach (IPermission permission in permissions)
                    {
                        xmlRoleElement.SetAttributeValue("Access", (int)permission.AccessType);
						xmlRoleElement.SetAttributeValue("Permission", (int)permission.PermissionType);
                    }
                }
                else
                {
                    // Without a binding the role is written as no access with Allow, both as
                    // integer enum values.
                    xmlRoleElement.SetAttributeValue("Access", (int)Zenleza.OC.Design.Common.Permission.AccessType.None);
					xmlRoleElement.SetAttributeValue("Permission", (int)Zenleza.OC.Design.Common.Permission.PermissionAllowType.Allow);
                }
                
                rolesXml.Add(xmlRoleElement);
            }


            xmlElement.Add(rolesXml);

            XElement scriptsXml = new XElement("Scripts");
            // Each script is cast to ContentId and written by name with its PropagateToChildren
            // flag.
            foreach (ContentId script in item.Scripts)
            {
                var scriptXmlElement = new XElement("Script", script.Name);
                scriptXmlElement.SetAttributeValue("PropagateToChildren", script.PropagateToChildren);
                scriptsXml.Add(scriptXmlElement);
            }
            xmlElement.Add(scriptsXml);

            xmlElement.Add(new XElement("Name", item.Text));

        }
        
        /// <summary>
        /// Without an InterviewId, only a Pages element with TotalVariable 0 is added. Otherwise
        /// the activity gets, in order: the questionnaire XML, QuestionnaireRef,
        /// QuestionnaireRequirement, any FileStored, ExportServerElement or DataSelector markers,
        /// PurposesStatus, Pages and, when any page validates, ValidBackEndValidate.
        /// </summary>
        public void AddActivityXmlExtraElement(XElement xmlElement, IActivity activity)
        {
            if (activity.InterviewId != null)
            {
                IQuestionnaire questionnaire = ResourceStore.GetQuestionnaire(activity.InterviewId);
                Zenleza.OC.Interview.Questionnaire.Questionnaire builtComponent = QuestionnaireBuilder.Build(questionnaire);
           
                XmlDocument component = QuestionnaireContentItem.ConvertToXml(builtComponent);
                
                // This must run before the XmlDocument is read into an XElement below, because it
                // adds the ReadOnly and MaxLength nodes that end up in that copy.
                AddExtraCustomProperties(component);

                    using (TextReader tr = new StringReader(component.InnerXml))
                    {
                        // Loads the whole document's markup, so the questionnaire's root element
                        // is added under the activity.
                        XElement questElement = XElement.Load(tr);
                        xmlElement.Add(questElement);
                        IList<bool> validBackEndValidate = new List<bool>();
                        xmlElement.Add(new XElement("QuestionnaireRef", questionnaire.Id));
                        xmlElement.Add(new XElement("QuestionnaireRequirement", questionnaire.Description));
                        
                        XElement questionnaireChildElement = new XElement("Pages");
                        int noOfPages = questionnaire.Children.Count;
                        int totalInputElements = 0;
                        // Maps each purpose name to three flags (add, remove, reset), gathered
                        // from the options of symbolic inputs on all pages.
                        Dictionary<string, bool[]> purposeStatusList = new Dictionary<string, bool[]>();
                        // Total Variable Names and Purposes and Status
                        foreach (IPage questionnaireChild in questionnaire.Children)
                        {
                            var pageChildXmlElement = new XElement("Page");
                            int totalInput = 0;

                            // A page counts as back-end validated only when both the validation
                            // function and the script name are set.
                            if (!string.IsNullOrEmpty(questionnaireChild.ValidationScriptFunction) && !string.IsNullOrEmpty(questionnaireChild.ValidationScriptName))
                            {
                                validBackEndValidate.Add(true);
                            }
                            else
                            {
                                validBackEndValidate.Add(false);
                            }
                            // The three marker flags start as true for each page, so a page
                            // holding such an element adds its marker again even when an earlier
                            // page already did.
                            AddCustomPropertyToQuestionnaireXml(xmlElement, questionnaireChild, purposeStatusList, true, true, true, ref totalInput);
                            totalInputElements += totalInput;                            
                            // A Page element carries the count only when the page has
                            // variable-named inputs or labels; otherwise it stays an empty Page
                            // element.
                            if(totalInput != 0)
                            {
                                pageChildXmlElement.Add(new XElement("TotalVariableNamesAmount", totalInput));
                            }
                            questionnaireChildElement.Add(pageChildXmlElement);
                            // Rewritten after each page, so it ends as the running total over all
                            // pages; with no pages the attribute is never set, unlike the branch
                            // without an InterviewId.
                            questionnaireChildElement.SetAttributeValue("TotalVariable", totalInputElements);                          

                        }
                        // Purpose Statuses xml                        
                        XElement purposeStatusListXml = new XElement("PurposesStatus");
                        foreach(var statusKeyValue in purposeStatusList)
                        {
                            XElement purposeValueXml = new XElement("Purpose");
                            purposeValueXml.SetAttributeValue("Name", statusKeyValue.Key);
                            // The letters mark which of add, remove and reset touch the purpose,
                            // always in A, D, R order: a purpose that is added and reset gives AR.
                            string statusValue = statusKeyValue.Value[0] ? "A" : "";
                            statusValue = statusValue + (statusKeyValue.Value[1] ? "D" : "") + (statusKeyValue.Value[2] ? "R" : "");
                            purposeValueXml.Add(new XElement("Value", statusValue));

                            purposeStatusListXml.Add(purposeValueXml);
                        }
                        xmlElement.Add(purposeStatusListXml);
                        xmlElement.Add(questionnaireChildElement);

                        int validBackEndValidatePages = validBackEndValidate.Where(t => t == true).Count();
                        if (validBackEndValidatePages > 0)
                        {
                            // X means every page is validated and ! means only some are; for
                            // example, 2 of 3 pages gives !.
                            var pagesBackEndValidateXml = new XElement("ValidBackEndValidate", validBackEndValidatePages == noOfPages ? 'X' : '!');
                            xmlElement.Add(pagesBackEndValidateXml);
                        }
                    }
            }
            else
            {
                var questionnaireChildElement = new XElement("Pages");
                questionnaireChildElement.SetAttributeValue("TotalVariable", 0);
                xmlElement.Add(questionnaireChildElement);
            }
        }

        //Add CustomProperties in to the questionnaire xml
        private void AddExtraCustomProperties(XmlDocument doc)
        {
            // Visits every question in the converted questionnaire. For input types it parses the
            // CustomProperties and appends a ReadOnly child, plus a MaxLength child for Text and
            // TextArea.
            var questionsWithCustomProperties = doc.SelectNodes("dataroot/Questionnaires/Questionnaire/QuestionnairePages/QuestionnairePage/QuestionnaireQuestions/QuestionnaireQuestion");
            if(questionsWithCustomProperties != null)
                foreach (XmlNode question in questionsWithCustomProperties)
                {
                    var QuestionType = question.SelectSingleNode("QuestionType").InnerText;
                    if(QuestionType != null && IsInputElement(QuestionType))
                    {
                        var customProperties = question.SelectSingleNode("CustomProperties");
                        string s = customProperties.InnerXml;
                        // The properties are held as escaped markup inside the element, so &lt;
                        // and &gt; are turned back into angle brackets before parsing; other
                        // entities such as &amp; are left as they are.
                        string replaced = s.Replace("&lt;", "<").Replace("&gt;", ">");
                        QuestionCustomProperties custom = new QuestionCustomProperties(replaced);
                        var newElement = doc.CreateNode(XmlNodeType.Element, "ReadOnly", "");
                        newElement.InnerText = custom.ReadOnly ? "true" : "false";
                        question.AppendChild(newElement);

                        if (IsInputText(QuestionType))
                        {
                            var newElement2 = doc.CreateNode(XmlNodeType.Element, "MaxLength", "");
                            newElement2.InnerText = custom.Maxlength.ToString();
                            question.AppendChild(newElement2);
                        }
                    }
                }
        }

        private const string INPUTTEXTAREA = "TextArea";
        private const string INPUTSYMBOLIC = "Symbolic";
        private const string INPUTANNOTATION = "Annotation";
        private const string INPUTIMAGE = "Image";
        private const string INPUTDYNAMICDROPDOWN = "Dynamic Dropdown";
        private const string INPUTIFRAME = "IFrame";
        private const string INPUTDATE = "Date";
        private const string INPUTEMAIL = "Email";
        private const string INPUTINTEGER = "Integer";
        private const string INPUTDECIMAL = "Decimal";
        private const string INPUTPERCENTAGE = "Percentage";
        private const string INPUTPERMILLE = "PerMille";
        private const string INPUTCURRENCY = "Currency";
        private const string INPUTNUMERIC = "Numeric";
        private const string INPUTTEXT = "Text";
        /// <summary>
        /// Matches the type case-insensitively against the listed names; a null type matches none
        /// and returns false.
        /// </summary>
        private bool IsInputElement(string questionType)
        {
            return string.Compare(questionType, INPUTTEXTAREA, true) == 0 ||
                string.Compare(questionType, INPUTSYMBOLIC, true) == 0 ||
                string.Compare(questionType, INPUTANNOTATION, true) == 0 ||
                string.Compare(questionType, INPUTIMAGE, true) == 0 ||
                string.Compare(questionType, INPUTDYNAMICDROPDOWN, true) == 0 ||
                string.Compare(questionType, INPUTIFRAME, true) == 0 ||
                string.Compare(questionType, INPUTDATE, true) == 0 ||
                string.Compare(questionType, INPUTEMAIL, true) == 0 ||
                string.Compare(questionType, INPUTINTEGER, true) == 0 ||
                string.Compare(questionType, INPUTDECIMAL, true) == 0 ||
                string.Compare(questionType, INPUTPERCENTAGE, true) == 0 ||
                string.Compare(questionType, INPUTPERMILLE, true) == 0 ||
                string.Compare(questionType, INPUTCURRENCY, true) == 0 ||
                string.Compare(questionType, INPUTNUMERIC, true) == 0 ||
                string.Compare(questionType, INPUTDATE, true) == 0 ||
                string.Compare(questionType, INPUTTEXT, true) == 0;
                
        }
        /// <summary>
        /// Only Text and TextArea, compared case-insensitively, get a MaxLength node.
        /// </summary>
        private bool IsInputText(string questionType)
        {
            return string.Compare(questionType, INPUTTEXTAREA, true) == 0 || 
                string.Compare(questionType, INPUTTEXT, true) == 0;
        }

        /// <summary>
        /// Walks a page's node tree depth-first. While its flag is true, a FileStore, Streamer or
        /// Codepicker element adds an X marker to the activity element, is neither counted nor
        /// descended into, and turns the flag false for later siblings. Every InputElementBase or
        /// LabelElement with a variable name adds one to noOfInputElements.
        /// </summary>
        private void AddCustomPropertyToQuestionnaireXml(XElement questionnaireRootElement, INode questionnaireNode,
            IDictionary<string, bool[]> purposeStatusList, bool isNotFilestoreElement, bool isNotExport, bool isNotDataSelector, 
            ref int noOfInputElements)
        {
            foreach (INode questionnaireChild in questionnaireNode.Children)
            {
                if (isNotFilestoreElement && questionnaireChild is FilestoreElement)
                {
                    var filestoreElement = new XElement("FileStored", 'X');
                    questionnaireRootElement.Add(filestoreElement);
                    isNotFilestoreElement = false;
                }
                else
                    if (isNotExport && questionnaireChild is StreamerElement)
                    {
                        var exportServerElement = new XElement("ExportServerElement", 'X');
                        questionnaireRootElement.Add(exportServerElement);
                        isNotExport = false;
                    }
                    else
                        if (isNotDataSelector && questionnaireChild is CodepickerElement)
                        {
                            var codePickerElement = new XElement("DataSelector", 'X');
                            questionnaireRootElement.Add(codePickerElement);
                            isNotDataSelector = false;
                        }
                        else
                        {
                            InputElementBase inputNode = questionnaireChild as InputElementBase;
                            if(inputNode != null && !string.IsNullOrEmpty(inputNode.VariableName))
                            {
                                noOfInputElements = noOfInputElements + 1;
                            }
                            LabelElement labelNode = questionnaireChild as LabelElement;
                            if(labelNode != null && !string.IsNullOrEmpty(labelNode.VariableName))
                            {
                                noOfInputElements = noOfInputElements + 1;
                            }

                            if (questionnaireChild.Children.Count > 0)
                            {
                                // The flags are passed down by value, so a marker found inside
                                // this subtree does not stop the same marker from being added in a
                                // later sibling subtree.
                                AddCustomPropertyToQuestionnaireXml(questionnaireRootElement, questionnaireChild, purposeStatusList,
                                    isNotFilestoreElement, isNotExport, isNotDataSelector, ref noOfInputElements);
                            }

                            // Only options of symbolic inputs carry purpose effects:
                            // PurposesToAdd, PurposesToRemove and PurposesToReset go to flag slots
                            // 0, 1 and 2.
                            SymbolicInputElementBase symbolicNode = questionnaireChild as SymbolicInputElementBase;
                            if(symbolicNode != null)
                            {
                                var childNodes = symbolicNode.Children;
                                foreach(IOption childNode in childNodes)
                                {
                                    AddPurposeStatusToDict(purposeStatusList, childNode.PurposesToAdd, 0);
                                    AddPurposeStatusToDict(purposeStatusList, childNode.PurposesToRemove, 1);
                                    AddPurposeStatusToDict(purposeStatusList, childNode.PurposesToReset, 2);
                                }
                            }
                        }
            }
        }

        /// <summary>
        /// Sets one flag slot per purpose name; a name seen for the first time gets a fresh
        /// three-slot array and is also added to _allPurposes. Example: X added by one option and
        /// reset by another ends as true, false, true.
        /// </summary>
        private void AddPurposeStatusToDict(IDictionary<string, bool[]> dict, PurposeCollection purposes, int indexValue)
        {
            foreach(Purpose purpose in purposes)
            {
                if(dict.ContainsKey(purpose.Name))
                {
                    dict[purpose.Name][indexValue] = true;
                }
                else
                {
                    bool[] masterValue = new bool[3];
                    masterValue[indexValue] =  true;
                    dict.Add(purpose.Name, masterValue);
                    _allPurposes.Add(purpose.Name);
                }
            }
        }

        /// <summary>
        /// Writes Name, TotalRoles, a RolesHeader with each role's text in GetRoles order, Author
        /// and CreationDate; this role order matches the Role elements written later for each item.
        /// </summary>
        public XElement CreateProjectBaseElementXml(IProject iproject)
        {
            var xmlElement = new XElement("Project");
            xmlElement.Add(new XElement("Name", ((INode)iproject).Text));

            IRole[] roles = iproject.GetRoles();
            xmlElement.Add(new XElement("TotalRoles", roles.Length));
            var rolesHeaderElement = new XElement("RolesHeader");


                foreach (IRole role in roles)
                {
                    var roleElement = new XElement("Role", ((INode)role).Text);
                    rolesHeaderElement.Add(roleElement);
                }

            xmlElement.Add(rolesHeaderElement);

            xmlElement.Add(new XElement("Author", Author));
            // The timestamp is the current time in UTC as yyyy-MM-ddTHH:mm:ss, the first 19
            // characters of the round-trip format.
            xmlElement.Add(new XElement("CreationDate", ExporterFacade.ConvertDateFormatForExport(System.DateTime.Now)));

            return xmlElement;
        }

        /// <summary>
        /// Splits a purpose rule on spaces, commas and semicolons, optionally drops AND and OR
        /// tokens, and skips empty tokens. Each remaining name is written as ON, or as OFF when the
        /// previous non-empty token was Not; all matching is case-insensitive. Example: A AND NOT
        /// B, C gives A ON, B OFF, C ON.
        /// </summary>
        private XElement SeparatePurposes(string parentName, string purposes,bool isContainSeparator)
        {
            char[] charSeparators = new char[] { ' ', ',', ';' };
            XElement xmlElement = new XElement(parentName);
            if (!string.IsNullOrEmpty(purposes))
            {
                // Brackets are not separators, so a token such as (A keeps its bracket in the
                // name.
                var purposeList = purposes.Split(charSeparators).ToList();
                if (isContainSeparator)
                {
                    purposeList = purposeList.Where(t => String.Compare(t, "AND", true) != 0).
                        Where(t => String.Compare(t, "OR", true) != 0).ToList();
                }
                bool isPurposeOff = false;
                foreach (string purpose in purposeList)
                {
                    if(!string.IsNullOrEmpty(purpose))
                    {
                        // Not only flags the next name and is never written itself; a trailing Not
                        // writes nothing.
                        if(String.Compare(purpose, "Not", true) == 0)
                        {
                            isPurposeOff = true;
                        }
                        else if (isPurposeOff)
                        {
                            isPurposeOff = false;
                            XElement element = new XElement("Purpose");
                            element.SetAttributeValue("Val", "OFF");
                            element.SetAttributeValue("Name", purpose);
                            // Every written name, ON or OFF, also goes into _allPurposes for the
                            // final PurposesList.
                            _allPurposes.Add(purpose);
                            xmlElement.Add(element);
                        }
                        else
                        {
                            XElement element = new XElement("Purpose");
                            element.SetAttributeValue("Val", "ON");
                            element.SetAttributeValue("Name", purpose);
                            _allPurposes.Add(purpose);
                            xmlElement.Add(element);
                        }
                    }                    
                }
            }
            return xmlElement;
        }
    }
}
