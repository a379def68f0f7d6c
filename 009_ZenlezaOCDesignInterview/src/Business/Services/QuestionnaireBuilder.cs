/*
 * Converts a backend questionnaire into the designer's node tree and converts that tree back into
 * a backend questionnaire. BuildQuestionnaire sets a shared progress step size, then handles each
 * backend page in one of three ways, chosen from the page's custom properties: as a signing page,
 * as a streamer page, or question by question. The question-by-question path builds elements and
 * groups recursively. It then rewrites legacy picker and filestore markup in the page's build
 * table into new elements, and only after that resolves picker mappings across the finished page.
 * Build runs in the other direction: it flattens each page's children into backend questions and
 * then sets the questionnaire's turbo flag.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;

using Zenleza.OC.Interview.Questionnaire;
using Questionnaire = Zenleza.OC.Interview.Questionnaire.Questionnaire;

using ocf = Zenleza.OC.Design.Interview;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Nodes;

using Zenleza.OC.Design.Interview.Interface.Exceptions;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using layout = Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.Services
{
	/// <summary>
	/// Has only static members, and its constructor is private, so it is used without an instance.
	/// </summary>
	public class QuestionnaireBuilder
	{
		/// <summary>
		/// These strings are matched exactly, and case-sensitively, against a backend question's
		/// Type by the switch in _BuildElementOrGroup; a value that differs even in spacing falls
		/// through to the NotImplementedException branch.
		/// </summary>
		public const string BOOLEAN_QUESTION_TYPE = "Boolean";
		public const string BUTTON_QUESTION_TYPE = "Button";
		public const string CODEPICKER_QUESTION_TYPE = "CodePicker";
		public const string CPR_NUMBER_QUESTION_TYPE = "CPRNumber";
		public const string DATE_QUESTION_TYPE = "Date";
		/// <summary>
		/// Unlike the other constants, this is a key looked up in a question's Data dictionary, not
		/// a Type value; any question carrying it is skipped during conversion.
		/// </summary>
		public const string DESIGNER_QUESTION = "DesignerHidden";
		public const string DISPLAY_HEADER_QUESTION_TYPE = "Display Header";
		public const string DISPLAY_LINE_QUESTION_TYPE = "Display Line";
		public const string DISPLAY_LINK_QUESTION_TYPE = "Display Link";
		public const string DISPLAY_TEXT_QUESTION_TYPE = "Display Text";
		public const string DISPLAY_VARIABLE_QUESTION_TYPE = "DisplayVariable";
		public const string EMAIL_QUESTION_TYPE = "Email";
		public const string FILE_QUESTION_TYPE = "File";
		public const string FILESTORE_QUESTION_TYPE = "FileStore";
		public const string GROUP_QUESTION_TYPE = "Group";
		public const string HELPTEXT_QUESTION_TYPE = "HelpText";
		public const string HIDDENTEXT_QUESTION_TYPE = "HiddenText";
		public const string HTML_QUESTION_TYPE = "HTML";
		public const string IFRAME_QUESTION_TYPE = "IFrame";
		public const string IMAGE_QUESTION_TYPE = "Image";
		public const string INTEGER_QUESTION_TYPE = "Integer";
		public const string NUMERIC_QUESTION_TYPE = "Numeric";
		public const string DECIMAL_QUESTION_TYPE = "Decimal";
		public const string PASSWORD_QUESTION_TYPE = "Password";
		public const string PDF_LINK_QUESTION_TYPE = "PDF_Link";
		public const string SIGNAPPLET_QUESTION_TYPE = "SignApplet";
		public const string SYMBOLIC_QUESTION_TYPE = "Symbolic";
		public const string TABLE_ELEMENT_QUESTION_TYPE = "Table Element";
		public const string TEXT_QUESTION_TYPE = "Text";
		public const string TEXTAREA_QUESTION_TYPE = "TextArea";
		public const string DYNAMICDROPDOWN_QUESTION_TYPE = "Dynamic Dropdown";
		public const string ANNOTATION_QUESTION_TYPE = "Annotation";
		public const string PERCENTAGE_QUESTION_TYPE = "Percentage";
        public const string CURRENCY_QUESTION_TYPE = "Currency";
        public const string PERMILLE_QUESTION_TYPE = "PerMille";

		/// <summary>
		/// Private so no instances are created; all work goes through the static entry points.
		/// </summary>
		private QuestionnaireBuilder()
		{

		}

		/// <summary>
		/// contentId and doVersionCheck are only passed on to the designer questionnaire's
		/// constructor. The progress step is set before any page is converted, so per-question
		/// progress updates during conversion use the new step.
		/// </summary>
		public static ocf.Interface.IQuestionnaire BuildQuestionnaire(Questionnaire ocQuestionnaire, ContentId contentId, bool doVersionCheck)
		{
			// One default layout store is fetched here and shared by every page, element and group
			// built below.
			DefaultLayoutStore defaultLayout = DefaultLayoutStore.GetDefault();
			_InitializeProgressFacade(ocQuestionnaire);
			ocf.Business.Nodes.Interview.Questionnaire questionnairequestionnaire =
				new ocf.Business.Nodes.Interview.Questionnaire(ocQuestionnaire, contentId, doVersionCheck);
			string pageCustomPropertiesString;

			PageCustomProperties propertiesPageCustomProperties;
			foreach (QuestionnairePage ocPage in ocQuestionnaire.Pages)
			{
				pageCustomPropertiesString = ocPage.CustomProperties;
				propertiesPageCustomProperties = new PageCustomProperties(pageCustomPropertiesString);
				// The signing check comes first, so a page whose SignExportName and ExportName are
				// both non-blank becomes a signing page. A value made only of spaces counts as
				// blank because of the Trim.
				if (propertiesPageCustomProperties.SignExportName.ExportName != null &&
					propertiesPageCustomProperties.SignExportName.ExportName.Trim() != "")
				{
					_ConvertOldStyleSigningPage(ocPage, questionnairequestionnaire, propertiesPageCustomProperties, defaultLayout);
				}
				else if (propertiesPageCustomProperties.ExportName != null &&
					propertiesPageCustomProperties.ExportName.Trim() != "")
				{
					_ConvertOldStyleStreamerPage(ocPage, questionnairequestionnaire, propertiesPageCustomProperties, defaultLayout);
				}
				else
				{
					// Only pages with neither export name set have their questions converted; the
					// two legacy branches ignore the page's questions entirely.
					_ConvertPage(ocPage, questionnairequestionnaire, defaultLayout);
				}
			}


			return questionnairequestionnaire;
		}

		/// <summary>
		/// The order of steps matters. Questions are built first so that picker and filestore
		/// conversion can find existing children by name, and remove them. The mapping pass runs
		/// last, over a snapshot that includes the elements those conversions added.
		/// </summary>
		private static void _ConvertPage(QuestionnairePage backendPage, ocf.Interface.IQuestionnaire questionnaire, DefaultLayoutStore defaultLayout)
		{
			ocf.Business.Nodes.Interview.Page page = new ocf.Business.Nodes.Interview.Page(backendPage);
			questionnaire.Add(page);
			layout.ILayoutPositioner positioner = page.CoreLayoutElement.GetLayoutPositioner();
			_BuildPageOrGroup(page, backendPage.Questions, positioner, defaultLayout);
			_ConvertPickers(page, positioner, defaultLayout);
			_ConvertFilestore(page, positioner, defaultLayout);

			// The snapshot of all descendants is what the mapping helpers search by unique id, so
			// a mapping can point at an element inside a nested group, not only at a direct child
			// of the page.
			NodeCollection allPageElements = new NodeCollection(page.GetDescendants());
			// Within one node, the mapping is attached before the Tag is cleared below; both
			// mapping helpers read QuestionCustomProperties from Tag, so reversing these steps
			// would break their cast.
			foreach (INode node in page.Preorder)
			{
				ITextBoxElement textBoxElement = node as ITextBoxElement;
				if (textBoxElement != null)
				{
					_AttachPickerMappings(textBoxElement, page, allPageElements);
				}
				else
				{
					ICodepickerElement cp = node as ICodepickerElement;
					if (cp != null)
					{
						_AttachCodePickerMapping(cp, allPageElements);
					}
				}


				// Dynamic dropdowns keep their Tag and load their bind data instead; every other
				// node has its Tag set to null once it has been handled.
				IDynamicDropDownElement ddd = node as IDynamicDropDownElement;
				if (ddd != null)
				{
					ddd.LoadBindData();
				}
				else
				{
					node.Tag = null;
				}
			}
		}

		/// <summary>
		/// Divides the facade's TotalRange evenly across every question on every page, using
		/// integer division. For example, a TotalRange of 100 over 8 questions gives a step of 12.
		/// Over 250 questions it gives 0, which is raised to 1, and with no questions at all the
		/// step is also forced to 1.
		/// </summary>
		private static void _InitializeProgressFacade(Questionnaire ocQuestionnaire)
		{
			int numQuestion = 0;
			foreach (QuestionnairePage page in ocQuestionnaire.Pages)
			{
				numQuestion += page.Questions.Count;
			}
			if (numQuestion == 0)
			{
				LoadingProgressFacade.Instance.Step = 0;
			}
			else
			{
				LoadingProgressFacade.Instance.Step = LoadingProgressFacade.Instance.TotalRange / numQuestion;
			}
			if (LoadingProgressFacade.Instance.Step == 0)
			{
				LoadingProgressFacade.Instance.Step = 1;
			}
		}



		/// <summary>
		/// Replaces a legacy export page with a fresh designer page holding a single streamer
		/// element with the fixed id "ID1" and an empty second argument, carrying over only the
		/// page's ExportName.
		/// </summary>
		private static void _ConvertOldStyleStreamerPage(QuestionnairePage page, ocf.Interface.IQuestionnaire interviewNode, PageCustomProperties pageProperties, DefaultLayoutStore defaultLayout)
		{
			ocf.Business.Nodes.Interview.Page designerPage;
			designerPage = new ocf.Business.Nodes.Interview.Page(page);
			interviewNode.Add(designerPage);
			layout.ILayoutPositioner positioner = designerPage.CoreLayoutElement.GetLayoutPositioner();

			StreamerElement streamerElement;
			streamerElement = new StreamerElement("ID1","",positioner, defaultLayout);
			streamerElement.ExportName = pageProperties.ExportName;
			designerPage.Add(streamerElement);
		}

		/// <summary>
		/// Like the streamer conversion, but the page gets one sign applet element with id "ID1".
		/// Its collection and receipt variable names are set to empty strings, and its export name
		/// is taken from the page's SignExportName. The element is added to the page before these
		/// properties are assigned.
		/// </summary>
		private static void _ConvertOldStyleSigningPage(QuestionnairePage page, ocf.Interface.IQuestionnaire interviewNode, PageCustomProperties pageProperties, DefaultLayoutStore defaultLayout)
		{
			ocf.Business.Nodes.Interview.Page designerPage;
			designerPage = new ocf.Business.Nodes.Interview.Page(page);
			interviewNode.Add(designerPage);
			layout.ILayoutPositioner positioner = designerPage.CoreLayoutElement.GetLayoutPositioner();
			SignAppletElement signAppletElement;
			signAppletElement = new SignAppletElement("ID1","", positioner, defaultLayout);
			designerPage.Add(signAppletElement);
			signAppletElement.CollectionIDVariableName = "";
			signAppletElement.ReceiptIdVariableName ="";
			signAppletElement.SignExportName = pageProperties.SignExportName.ExportName;
		}

		/// <summary>
		/// We have to convert the filestore to the new element, because we need to
		/// be able to set the ctrl_ variables before converting to an ibiz page, so we do it
		/// in designer core.
		/// </summary>
		private static void _ConvertFilestore(layout.ILayoutableContainer page, layout.ILayoutPositioner positioner, DefaultLayoutStore defaultLayout)
		{
			// The build table is a fragment that can have several top-level nodes, so it is
			// wrapped in a root element to make it loadable; markup that is not well-formed makes
			// LoadXml throw.
			if (page.BuildTable != null && page.BuildTable.Trim() != "") {
				XmlDocument buildDoc = new XmlDocument();
				buildDoc.LoadXml("<root>" + page.BuildTable + "</root>");

				foreach (XmlElement filestoreNode in buildDoc.SelectNodes("//insertfilestore")) {
					string name = filestoreNode.GetAttribute("name");
					string id = filestoreNode.GetAttribute("id");

					// A missing name or id is filled from the other one. For example, name="" and
					// id="fs1" gives name "fs1". If both are blank they stay blank.
					if (name.Trim() == String.Empty && id.Trim() != String.Empty) {
						name = id;
					} else if (name.Trim() != String.Empty && id.Trim() == String.Empty) {
						id = name;
					}
					FilestoreElement filestoreElement = new FilestoreElement(id, name, positioner, defaultLayout);
					IInputElement mappedToElement;

					// Each of the three control variables is resolved the same way. When the map
					// points at an input element on the page, that element is taken off the page,
					// with a message, because the filestore now carries its variable name as a
					// property. This happens even when the element's variable name was blank and
					// the CTRL_ default was used.
					filestoreElement.CollectionUIDVariableName = _GetVariableNameFromFieldMap("CollectionUID", page, filestoreNode, "CTRL_CollectionUID", out mappedToElement);
					if (mappedToElement != null) {
						page.AddMessage(String.Format("Element {0} removed as part of filestore conversion.", mappedToElement.Id));
						page.Children.Remove(mappedToElement);
					}

					filestoreElement.OriginatorIDVariableName = _GetVariableNameFromFieldMap("OriginatorID", page, filestoreNode, "CTRL_OriginatorID", out mappedToElement);
					if (mappedToElement != null) {
						page.AddMessage(String.Format("Element {0} removed as part of filestore conversion.", mappedToElement.Id));
						page.Children.Remove(mappedToElement);
					}

					filestoreElement.OriginatorNameVariableName = _GetVariableNameFromFieldMap("OriginatorName", page, filestoreNode, "CTRL_OriginatorName", out mappedToElement);
					if (mappedToElement != null) {
						page.AddMessage(String.Format("Element {0} removed as part of filestore conversion.", mappedToElement.Id));
						page.Children.Remove(mappedToElement);
					}

					// The uniqueness check runs after the mapped elements have been removed, so a
					// freed name can be reused. If the id still clashes, the generated id is
					// written back both to the element and to the local id used for the
					// replacement markup.
					if (!page.IsIdUnique(id)) {
						id = filestoreElement.Id = page.CreateUniqueIdForNode(filestoreElement);
					}
					page.Add(filestoreElement);

					// Fix buildtable
					XmlElement newNode = buildDoc.CreateElement("insertquestion");
					// The legacy insertfilestore node is swapped in place for an insertquestion
					// node that names the element's id as a field part, so the element keeps its
					// position in the layout.
					XmlAttribute refnameAttribute = buildDoc.CreateAttribute("name");
					XmlAttribute nodetypeAttribute = buildDoc.CreateAttribute("questionpart");
					refnameAttribute.Value = id;
					nodetypeAttribute.Value = "field";
					newNode.Attributes.Append(refnameAttribute);
					newNode.Attributes.Append(nodetypeAttribute);
					XmlNode parentNode = filestoreNode.ParentNode;
					parentNode.ReplaceChild(newNode, filestoreNode);
				}

				// The wrapper root is stripped off again by writing back only its inner XML.
				page.BuildTable = buildDoc.SelectSingleNode("root").InnerXml;
			}
		}

		/// <summary>
		/// Looks for a map child whose field attribute equals fieldName and reads its questionname.
		/// fieldName is put into the XPath inside single quotes, so it must not contain an
		/// apostrophe. The name is resolved only among the page's direct children. For example, map
		/// field="OriginatorID" questionname="q7", where q7's variable is " ORIG ", returns "ORIG".
		/// mappedToElement is null only when there is no map or the named child is not an input
		/// element.
		/// </summary>
		private static string _GetVariableNameFromFieldMap(string fieldName, INode page, XmlNode pickernode, string defaultValue, out ocf.Interface.Nodes.Interview.Elements.IInputElement mappedToElement)
		{
			XmlNode questionNameNode = pickernode.SelectSingleNode("map[@field='" + fieldName + "']/@questionname");
			string returnStatement;
			if (questionNameNode != null) {
				mappedToElement = page.Children[questionNameNode.InnerText] as IInputElement;
				if (mappedToElement != null && mappedToElement.VariableName != null && mappedToElement.VariableName.Trim() != String.Empty) {
					returnStatement = mappedToElement.VariableName.Trim();
				} else {
					returnStatement = defaultValue;
				}
			} else {
				mappedToElement = null;
				returnStatement = defaultValue;
			}
			return returnStatement;
		}

		//Conversion from old codepicker to new one.
		private static void _ConvertPickers(layout.ILayoutableContainer page, layout.ILayoutPositioner positioner, DefaultLayoutStore defaultLayout)
		{
			// Follows the same wrapping, per-node replacement and write-back steps as the
			// filestore conversion, but for insertpicker nodes.
			if (page.BuildTable != null && page.BuildTable.Trim() != "") {
				XmlDocument buildDoc = new XmlDocument();
				buildDoc.LoadXml("<root>" + page.BuildTable + "</root>");

				foreach (XmlElement pickerNode in buildDoc.SelectNodes("//insertpicker")) {
					string name = null;
					string id = null;
					string icon = null;
					// Absent attributes leave name, id or icon null rather than empty; the
					// element's ApplicationName is set to the same name.
					if (pickerNode.Attributes["name"] != null) {
						name = pickerNode.Attributes["name"].Value;
					}
					if (pickerNode.Attributes["id"] != null) {
						id = pickerNode.Attributes["id"].Value;
					}
					if (pickerNode.Attributes["icon"] != null) {
						icon = pickerNode.Attributes["icon"].Value;
					}

					CodepickerElement codePicker = new CodepickerElement(id, name, positioner, defaultLayout) { Icon = icon, ApplicationName = name };

					// Mapping
					var maps = new Zenleza.OC.Design.Common.CustomProperties.MapCollection(pickerNode);
					foreach (Map map in maps) {
						codePicker.Mapping.Add(new SimpleMap((IElement)page.Children[map.QuestionName], map.Field));
					}

					// Unlike filestores, the picker id is not checked for uniqueness before the
					// element is added.
					page.Add(codePicker);

					// Fix buildtable
					XmlElement newNode = buildDoc.CreateElement("insertquestion");
					// The legacy node is replaced by an insertquestion field reference to the
					// picker's id, keeping its place in the layout.
					XmlAttribute refnameAttribute = buildDoc.CreateAttribute("name");
					XmlAttribute nodetypeAttribute = buildDoc.CreateAttribute("questionpart");
					refnameAttribute.Value = id;
					nodetypeAttribute.Value = "field";
					newNode.Attributes.Append(refnameAttribute);
					newNode.Attributes.Append(nodetypeAttribute);
					XmlNode parentNode = pickerNode.ParentNode;
					parentNode.ReplaceChild(newNode, pickerNode);
				}

				page.BuildTable = buildDoc.SelectSingleNode("root").InnerXml;
			}
		}

		/// <summary>
		/// Collects the names of helper questions that sign applet and filestore questions refer
		/// to, so that _BuildElementOrGroup skips them instead of building separate elements. The
		/// seven named properties are added only when non-blank. For the three Mapping entries,
		/// only the entry's existence is checked, so a mapped name is added as stored.
		/// </summary>
		private static string[] _GetQuestionsToIgnore(QuestionCustomProperties properties)
		{
			ArrayList list = new ArrayList();

			if (properties.SignReceiptCVRQuestionName != null && properties.SignReceiptCVRQuestionName.Trim() != "")
			{
				list.Add(properties.SignReceiptCVRQuestionName);
			}
			if (properties.SignCollectionIdQuestionName != null && properties.SignCollectionIdQuestionName.Trim() != "")
			{
				list.Add(properties.SignCollectionIdQuestionName);
			}
			if (properties.SignCommandQuestionName != null && properties.SignCommandQuestionName.Trim() != "")
			{
				list.Add(properties.SignCommandQuestionName);
			}
			if (properties.TransactionIdQuestionName != null && properties.TransactionIdQuestionName.Trim() != "")
			{
				list.Add(properties.TransactionIdQuestionName);
			}
			if (properties.SignIdQuestionName != null && properties.SignIdQuestionName.Trim() != "")
			{
				list.Add(properties.SignIdQuestionName);
			}
			if (properties.AppletTypeQuestionName != null && properties.AppletTypeQuestionName.Trim() != "")
			{
				list.Add(properties.AppletTypeQuestionName);
			}
			if (properties.PNumberQuestionName != null && properties.PNumberQuestionName.Trim() != "")
			{
				list.Add(properties.PNumberQuestionName);
			}
			if (properties.Mapping["CollectionUID"] != null)
			{
				list.Add(properties.Mapping["CollectionUID"].QuestionName);
			}
			if (properties.Mapping["OriginatorID"] != null)
			{
				list.Add(properties.Mapping["OriginatorID"].QuestionName);
			}
			if (properties.Mapping["OriginatorName"] != null)
			{
				list.Add(properties.Mapping["OriginatorName"].QuestionName);
			}
			return (string[])list.ToArray(typeof(String));
		}

		/// <summary>
		/// Builds one level of the tree under parent, which is either a page or a group, and
		/// returns that same parent. Questions that belong to this level are converted. All others
		/// are handed to any group at this level, which runs the same partition again for its own
		/// UniqueID.
		/// </summary>
		private static INode _BuildPageOrGroup(
			INode parent,
			QuestionnaireQuestionCollection questions,
			layout.ILayoutPositioner positioner,
			DefaultLayoutStore defaultLayout)
		{
			//Step 1: Extract children and children of children to groups
			ArrayList ignoreQuestions = new ArrayList();
			QuestionnaireQuestionCollection others =
				new QuestionnaireQuestionCollection();
			QuestionnaireQuestionCollection current =
				new QuestionnaireQuestionCollection();
			foreach(QuestionnaireQuestion question in questions)
			{
				QuestionCustomProperties p = new QuestionCustomProperties();
				p.LoadXml(question.CustomProperties);

				// A question with no Group belongs to whichever level is being built, and one
				// whose Group equals parent.UniqueID belongs here. The ignore list is built from
				// every question at this level before any conversion, so a helper question is
				// skipped even when it comes before the question that refers to it.
				if(string.IsNullOrEmpty(p.Group) || p.Group ==parent.UniqueID)
				{
					ignoreQuestions.AddRange(_GetQuestionsToIgnore(p));
					current.Add(question);
				}
				else
				{
					others.Add(question);
				}
			}

			//Step 2: Convert elements
			{
				// InitialOrder counts only nodes actually produced, starting at 1; skipped
				// questions that return null do not use up a number.
				int intOrderCount = 1;
				foreach (QuestionnaireQuestion question in current)
				{
					INode convertedNode = _BuildElementOrGroup(question, ignoreQuestions, others,current, parent, positioner, defaultLayout);

					if (convertedNode != null)
					{
						convertedNode.InitialOrder = intOrderCount++;
						try
						{
							// A CorruptChildException that carries both child and parent is
							// handled by renaming the child. Any other case is rethrown.
							parent.Children.Add(convertedNode);
						}
						catch(CorruptChildException ex)
						{
							if(ex.Child!=null && ex.Parent!=null)
							{
								string candidateId = ex.Child.Id;
								int j = 0;
								while(ex.Parent.Children[candidateId+(++j)]!=null);
								ex.Child.Id = candidateId+j;
								ex.Parent.Children.Add(ex.Child);

								//Fix layout
								{
									ocf.Interface.Layout.ILayoutableContainer container = ex.Parent as ocf.Interface.Layout.ILayoutableContainer;
									if(container!=null && container.Layout.Trim().Length>0)
									{
										XmlDocument layoutDocument = new XmlDocument();
										// With no resolver, loading the layout does not fetch any
										// external resources it references.
										layoutDocument.XmlResolver = null;
										layoutDocument.LoadXml(container.Layout);
										if(layoutDocument.DocumentElement!=null)
										{
											// Layout inserts refer to elements as the parent's
											// UniqueID, then ":-", then the old id. When two field
											// inserts match, the second one is pointed at the
											// renamed child's new UniqueID and the first is left
											// for the node that already had the name.
											XmlNodeList insertElements = layoutDocument.DocumentElement.SelectNodes("//insert[@name = '" + ex.Parent.UniqueID +":-" + candidateId + "' and not(@questionpart = 'text') and not(@questionpart = 'description') and not(@questionpart = 'selector')]");
											if(insertElements!=null)
											{
												if(insertElements.Count>1)
												{
													((XmlElement)insertElements[1]).SetAttribute("name",ex.Child.UniqueID);
												}
												// A second query does the same for inserts with
												// part='text', again renaming only the second match.
												insertElements = layoutDocument.DocumentElement.SelectNodes("//insert[@name = '" + ex.Parent.UniqueID +":-" + candidateId + "' and @part = 'text']");

												if(insertElements!=null && insertElements.Count>1)
												{
													((XmlElement)insertElements[1]).SetAttribute("name",ex.Child.UniqueID);
												}
											}
										}
										// The layout is written back whenever it was loaded, even
										// if no insert matched.
										container.Layout= layoutDocument.OuterXml;
									}
								}
								// The message records the old id and the new id on the renamed
								// child.
								ex.Child.AddMessage(String.Format("{0} renamed to {1} script and layout might be broken.",candidateId,ex.Child.Id));
							}
							else
							{
								throw;
							}
						}
					}
				}


			}

			//Step 2a
			foreach (INode child in parent.Children)
			{
				// Restores each symbolic element's default option from its backend question, found
				// in current by the element's UniqueID. A blank default answer, or one with no
				// matching option child, leaves DefaultOption unchanged.
				SymbolicInputElementBase symbolicNode = child as SymbolicInputElementBase;
				if (symbolicNode != null)
				{
					QuestionnaireQuestion oldQuestion = current[symbolicNode.UniqueID,false];
					//Hack: If a default answer is set, but deleted in Data Manager,
					//there will be crash. This will cure that defect.
					if(oldQuestion!=null && oldQuestion.DefaultAnswer!=null && oldQuestion.DefaultAnswer.Trim()!=String.Empty)
					{
						IOption foundOption = (IOption)symbolicNode.Children[oldQuestion.DefaultAnswer];
						if (foundOption != null)
							symbolicNode.DefaultOption = foundOption;
						}

					}
			}
			return parent;
		}

		/// <summary>
		/// Reads the QuestionCustomProperties left in Tag by element construction; the assert and
		/// the cast both depend on this. The position element and every map target are resolved by
		/// unique id across the whole page, and any name not found becomes a null reference. Maps
		/// are appended to the existing Mapping, not replacing it.
		/// </summary>
		internal static void _AttachCodePickerMapping(ocf.Interface.Nodes.Interview.Elements.ICodepickerElement codepicker, NodeCollection allPageElements)
		{
			if (codepicker == null)
			{
				throw new ArgumentNullException("codepicker");
			}
			else if (allPageElements == null)
			{
				throw new ArgumentNullException("allPageElements");
			}
			Trace.Assert(codepicker.Tag is Zenleza.OC.Design.Common.CustomProperties.QuestionCustomProperties);
			Zenleza.OC.Design.Common.CustomProperties.QuestionCustomProperties props = (Zenleza.OC.Design.Common.CustomProperties.QuestionCustomProperties)codepicker.Tag;

			codepicker.PositionElement = (IElement)allPageElements.FindByUniqueId(props.PositionElement);
			foreach (Map map in props.Mapping)
			{
				codepicker.Mapping.Add(new SimpleMap((IElement)allPageElements.FindByUniqueId(map.QuestionName), map.Field));
			}
		}

		/// <summary>
		/// Acts only on text boxes that have a picker. Only the first ChooseMapping entry is used.
		/// If its target is not found on the page, a message is added and the picker's Map is left
		/// unchanged. Tag is cleared here only inside the picker branch.
		/// </summary>
		internal static void _AttachPickerMappings(ocf.Interface.Nodes.Interview.Elements.ITextBoxElement textBoxElement, ocf.Interface.IPage page, NodeCollection allPageElements)
		{
			if (textBoxElement == null)
			{
				throw new ArgumentNullException("textBoxElement");
			}
			else if (page == null)
			{
				throw new ArgumentNullException("page");
			}
			else if (allPageElements == null)
			{
				throw new ArgumentNullException("allPageElements");
			}

			if (textBoxElement.Picker != null)
			{
				Trace.Assert(textBoxElement.Tag is Zenleza.OC.Design.Common.CustomProperties.QuestionCustomProperties);
				Zenleza.OC.Design.Common.CustomProperties.QuestionCustomProperties props = (Zenleza.OC.Design.Common.CustomProperties.QuestionCustomProperties)textBoxElement.Tag;
				IEnumerator chooseMappingEnumerator = props.ChooseMapping.GetEnumerator();
				if (chooseMappingEnumerator.MoveNext())
				{
					Map map = (Map)chooseMappingEnumerator.Current;
					ocf.Interface.Nodes.Interview.Elements.IElement mapElement = (ocf.Interface.Nodes.Interview.Elements.IElement)allPageElements.FindByUniqueId(map.QuestionName);
					if(mapElement!=null)
					{
						textBoxElement.Picker.Map = mapElement;
					} else {
						textBoxElement.AddMessage("Cannot find node: " + map.QuestionName + " on page " + page.UniqueID);
					}

				}

				textBoxElement.Tag = null;
			}
		}


		/// <returns>Can be null if id is in the ignore list</returns>
		private static INode _BuildElementOrGroup(
			QuestionnaireQuestion questionnaireQuestion,
			IList ignoreQuestions,
			QuestionnaireQuestionCollection other,
			QuestionnaireQuestionCollection current,
			INode parent,
			layout.ILayoutPositioner positioner,
			DefaultLayoutStore defaultLayout)
		{
			// Checks are applied in this order: the ignore list by question name, the
			// designer-hidden data key, the predefined-answers rule, and then the Type switch.
			if (ignoreQuestions.Contains(questionnaireQuestion.Name))
			{
				return null;
			}
			else if (questionnaireQuestion.Data.ContainsKey(DESIGNER_QUESTION))
			{
				return null;
			}
			else if (questionnaireQuestion.Type != SYMBOLIC_QUESTION_TYPE &&
				questionnaireQuestion.Answers.Count > 0 &&
				questionnaireQuestion.Type != PDF_LINK_QUESTION_TYPE &&
				questionnaireQuestion.Type != DATE_QUESTION_TYPE &&
				questionnaireQuestion.Type != NUMERIC_QUESTION_TYPE &&
				questionnaireQuestion.Type != TEXT_QUESTION_TYPE)
			{
				// A question with predefined answers becomes a variable element unless its type is
				// Symbolic, PDF_Link, Date, Numeric or Text. For example, an Integer question with
				// three answers becomes a VariableElement, while a Text question with answers goes
				// on to the switch.
				return new VariableElement(questionnaireQuestion, positioner, defaultLayout);
			}
			else {
				string okeyType = questionnaireQuestion.Type;
				Group group;
				// A type string not matched by any case throws NotImplementedException, which
				// aborts conversion of the whole questionnaire.
				switch (okeyType){
				case GROUP_QUESTION_TYPE:
					// The group's Parent is set before recursing. The recursion receives other,
					// the questions not placed at the current level, and uses the group's own
					// positioner.
					group = new Group(questionnaireQuestion, positioner, defaultLayout);
					group.Parent = parent;
					if(group.CoreLayoutElement!=null) {
						return _BuildPageOrGroup(group, other, group.CoreLayoutElement.GetLayoutPositioner(), defaultLayout);
					}
					// If the group has no core layout element, control leaves the switch and the
					// group is built after it with a null positioner.
					break;
				case HIDDENTEXT_QUESTION_TYPE:
					return new VariableElement(questionnaireQuestion, positioner, defaultLayout);
				case DISPLAY_VARIABLE_QUESTION_TYPE:
				case DISPLAY_TEXT_QUESTION_TYPE:
					return new LabelElement(questionnaireQuestion, positioner, defaultLayout);
				case TEXTAREA_QUESTION_TYPE:
					return new TextAreaElement(questionnaireQuestion,positioner, defaultLayout);
				case PDF_LINK_QUESTION_TYPE:
					// The export name question is looked up among this level's questions. Its
					// variable name is passed on, or null when the property is blank or the
					// question is absent.
					QuestionCustomProperties properties = new QuestionCustomProperties(questionnaireQuestion.CustomProperties);
					string variableName = null;
					if(properties.ExportNameQuestionName!=null && properties.ExportNameQuestionName.Trim()!="")
					{
						QuestionnaireQuestion questionnaireQuestion2 = current[properties.ExportNameQuestionName,false];
						if(questionnaireQuestion2!=null)
						{
							variableName = questionnaireQuestion2.VariableName;
						}
					}
					return new StreamerElement(questionnaireQuestion, variableName, positioner, defaultLayout);
				case IFRAME_QUESTION_TYPE:
					return new IFrameElement(questionnaireQuestion, positioner, defaultLayout);
				case IMAGE_QUESTION_TYPE:
					return new ImageElement(questionnaireQuestion, positioner, defaultLayout);
				case BUTTON_QUESTION_TYPE:
					return new ButtonElement(questionnaireQuestion, positioner, defaultLayout);
				case BOOLEAN_QUESTION_TYPE:
					return new CheckBoxElement(questionnaireQuestion, positioner, defaultLayout);
				case DISPLAY_HEADER_QUESTION_TYPE:
					return new HeaderElement(questionnaireQuestion, positioner, defaultLayout);
				case DISPLAY_LINK_QUESTION_TYPE:
					return new LinkElement(questionnaireQuestion, positioner, defaultLayout);
				case DISPLAY_LINE_QUESTION_TYPE:
					return new DividerElement(questionnaireQuestion, positioner, defaultLayout);
				case HELPTEXT_QUESTION_TYPE:
					return new HelpTextElement(questionnaireQuestion, positioner, defaultLayout);

				case NUMERIC_QUESTION_TYPE:
				case DATE_QUESTION_TYPE:
				case CPR_NUMBER_QUESTION_TYPE:
				case EMAIL_QUESTION_TYPE:
				case PASSWORD_QUESTION_TYPE:
				case INTEGER_QUESTION_TYPE:
				case DECIMAL_QUESTION_TYPE:
				case PERCENTAGE_QUESTION_TYPE:
				case PERMILLE_QUESTION_TYPE:
				case CURRENCY_QUESTION_TYPE:
				case TEXT_QUESTION_TYPE:
				case TABLE_ELEMENT_QUESTION_TYPE:
					// For these text-like types, DisplayOnly takes precedence over Hidden; a
					// question with neither flag becomes an editable text box.
					QuestionCustomProperties properties2 = new QuestionCustomProperties(questionnaireQuestion.CustomProperties);
					if (properties2.DisplayOnly)
					{
						return new LabelElement(questionnaireQuestion, positioner, defaultLayout);
					}
					else if(properties2.Hidden)
					{
						return new VariableElement(questionnaireQuestion, positioner, defaultLayout);
					}else
					{
						return new TextBoxElement(questionnaireQuestion, positioner, defaultLayout);
					}
				case SYMBOLIC_QUESTION_TYPE:
					// An explicit display mode must match exactly. With none of the three modes,
					// exactly two answers gives radio buttons and any other count gives a
					// dropdown; for example, three answers and no mode gives a DropDownElement.
					if (questionnaireQuestion.DisplayMode == "DropDown")
					{
						return new DropDownElement(questionnaireQuestion, positioner, defaultLayout);
					}
					else if (questionnaireQuestion.DisplayMode == "Option")
					{
						return new RadioButtonElement(questionnaireQuestion, positioner, defaultLayout);
					}
					else if (questionnaireQuestion.DisplayMode == "CheckBox")
					{
						return new CheckBoxElement(questionnaireQuestion, positioner, defaultLayout);
					}
					else if(questionnaireQuestion.Answers.Count==2)	{
						return new RadioButtonElement(questionnaireQuestion, positioner, defaultLayout);
					} else {
						return new DropDownElement(questionnaireQuestion, positioner, defaultLayout);
					}
				case SIGNAPPLET_QUESTION_TYPE:
					// Each referenced helper question is resolved, among this level's questions,
					// to its variable name, and null is used when the name is blank or not found.
					// The collection, receipt, command, transaction, sign-id, applet and PNumber
					// helpers are also on the ignore list, so they do not appear as separate
					// elements.
					QuestionCustomProperties props = new QuestionCustomProperties(questionnaireQuestion.CustomProperties);
					string receiptVar = null;
					string collectionVar = null;
					string commandVar = null;
					string transactionVar = null;
					string requestVar = null;
					string appletVar = null;
					string signIdVar = null;
					string oioVar = null;
					string exportNameVar = null;
					if (props.SignCollectionIdQuestionName != null && props.SignCollectionIdQuestionName.Trim() != "")
					{
						QuestionnaireQuestion collectionQuestion = current[props.SignCollectionIdQuestionName, false];
						if (collectionQuestion != null)
						{
							collectionVar = collectionQuestion.VariableName;
						}
					}
					if (props.SignReceiptCVRQuestionName != null && props.SignReceiptCVRQuestionName.Trim() != "")
					{
						QuestionnaireQuestion receiptQuestion = current[props.SignReceiptCVRQuestionName, false];
						if (receiptQuestion != null)
						{
							receiptVar = receiptQuestion.VariableName;
						}
					}
					if (props.SignCommandQuestionName != null && props.SignCommandQuestionName.Trim() != "")
					{
						QuestionnaireQuestion commandQuestion = current[props.SignCommandQuestionName, false];
						if (commandQuestion != null)
						{
							commandVar = commandQuestion.VariableName;
						}
					}
					if (props.TransactionIdQuestionName != null && props.TransactionIdQuestionName.Trim() != "")
					{
						QuestionnaireQuestion transactionQuestion = current[props.TransactionIdQuestionName, false];
						if (transactionQuestion != null)
						{
							transactionVar = transactionQuestion.VariableName;
						}
					}
					if (props.SignIdQuestionName != null && props.SignIdQuestionName.Trim() != "")
					{
						QuestionnaireQuestion signIdQuestion = current[props.SignIdQuestionName, false];
						if (signIdQuestion != null)
						{
							signIdVar = signIdQuestion.VariableName;
						}
					}
					if (props.AppletTypeQuestionName != null && props.AppletTypeQuestionName.Trim() != "")
					{
						QuestionnaireQuestion appletQuestion = current[props.AppletTypeQuestionName, false];
						if (appletQuestion != null)
						{
							appletVar = appletQuestion.VariableName;
						}
					}
					if (props.PNumberQuestionName != null && props.PNumberQuestionName.Trim() != "")
					{
						QuestionnaireQuestion requestQuestion = current[props.PNumberQuestionName, false];
						if (requestQuestion != null)
						{
							requestVar = requestQuestion.VariableName;
						}
					}
					if (props.OIOExportNameQuestionName != null && props.OIOExportNameQuestionName.Trim() != "")
					{
						QuestionnaireQuestion oioQuestion = current[props.OIOExportNameQuestionName, false];
						if (oioQuestion != null)
						{
							oioVar = oioQuestion.VariableName;
						}
					}
					if (props.SignExportNameQuestionName != null && props.SignExportNameQuestionName.Trim() != "")
					{
						QuestionnaireQuestion exportNameQuestion = current[props.SignExportNameQuestionName, false];
						if (exportNameQuestion != null)
						{
							exportNameVar = exportNameQuestion.VariableName;
						}
					}
					// The constructor takes the variables in a different order from the one in
					// which they were resolved above, so any change here must follow the parameter
					// order.
					return new SignAppletElement(questionnaireQuestion,
						receiptVar, collectionVar, transactionVar, signIdVar, commandVar,
						appletVar, requestVar, oioVar, exportNameVar, positioner,defaultLayout);
				case FILESTORE_QUESTION_TYPE:
					// Each of the three mapped question names is resolved to its variable name. If
					// the mapping is missing, or its question is not on this level, the CTRL_
					// default is used and a warning is attached to the element.
					QuestionCustomProperties properties3 = new QuestionCustomProperties(questionnaireQuestion.CustomProperties);
					string collectionUIDName = properties3.Mapping["CollectionUID"] != null ? properties3.Mapping["CollectionUID"].QuestionName : null;
					string originatorIdName = properties3.Mapping["OriginatorID"] != null ? properties3.Mapping["OriginatorID"].QuestionName : null;
					string originatorNameName = properties3.Mapping["OriginatorName"] != null ? properties3.Mapping["OriginatorName"].QuestionName : null;
					ArrayList messages = new ArrayList();
					string collectionUIDVariableName;
					string originatorIdVariableName;
					string originatorNameVariableName;

					if (collectionUIDName == null || current[collectionUIDName] == null)
					{
						collectionUIDVariableName = "CTRL_CollectionUID";
						messages.Add("CollectionUIDVariableName was lost during a previous save. Please confirm that the property has the correct value.");
					}
					else {
						collectionUIDVariableName = current[collectionUIDName].VariableName;
					} if (originatorIdName == null || current[originatorIdName] == null)
					{
						originatorIdVariableName = "CTRL_OriginatorID";
						messages.Add("OriginatorIDVariableName was lost during a previous save. Please confirm that the property has the correct value.");
					}
					else
					{
						originatorIdVariableName = current[originatorIdName].VariableName;
					} if (originatorNameName == null || current[originatorNameName] == null)
					{
						originatorNameVariableName = "CTRL_OriginatorName";
						messages.Add("OriginatorNameVariableName was lost during a previous save. Please confirm that the property has the correct value.");
					}
					else
					{
						originatorNameVariableName = current[originatorNameName].VariableName;
					}
					FilestoreElement el = new FilestoreElement(questionnaireQuestion, collectionUIDVariableName, originatorIdVariableName, originatorNameVariableName, positioner, defaultLayout);
					foreach (string message in messages)
					{
						el.AddMessage(message);
					}
					return el;
				case FILE_QUESTION_TYPE:
					return new FileElement(questionnaireQuestion, positioner, defaultLayout);
				case CODEPICKER_QUESTION_TYPE:
					return new CodepickerElement(questionnaireQuestion, positioner, defaultLayout);
				case HTML_QUESTION_TYPE:
					return new HTMLElement(questionnaireQuestion,positioner, defaultLayout);
				case DYNAMICDROPDOWN_QUESTION_TYPE:
					// Only the dynamic dropdown is given the parent node at construction.
					return new DynamicDropDownElement(questionnaireQuestion, positioner, defaultLayout, parent);
				case ANNOTATION_QUESTION_TYPE:
					return new AnnotationElement(questionnaireQuestion, positioner, defaultLayout);
				default:
					throw new System.NotImplementedException("question type " + questionnaireQuestion.Type + " not implemented.");
				}

				return _BuildPageOrGroup(group, other, null, defaultLayout);
			}
		}

		/// <summary>
		/// Reverses BuildQuestionnaire. The questionnaire and each page are converted to backend
		/// objects, each page's element tree is flattened into that page's question list, and the
		/// turbo flag is set once all pages are in place.
		/// </summary>
		public static Questionnaire Build(ocf.Interface.IQuestionnaire node)
		{
			Questionnaire ocQuestionnaire = (Questionnaire)node.ConvertToBackendObject();

			QuestionnairePage ocPage;
			foreach (ocf.Interface.IPage page in node.Children)
			{
				ocPage = (QuestionnairePage)page.ConvertToBackendObject();
				_BuildToBackendObjects(page, ocPage.Questions);
				ocQuestionnaire.Pages.Add(ocPage);
			}
			_AddTurboFeature(ocQuestionnaire);
			return ocQuestionnaire;
		}

		/// <summary>
		/// For every description insert in every page's build table, the named question gets
		/// DisableInfoIcon set and the loop continues. If any named question is missing, Turbo is
		/// set to false and the method returns at once. Questions already handled keep their flag,
		/// and later pages are not processed. Turbo is set to true only if every name is found.
		/// </summary>
		private static void _AddTurboFeature(Questionnaire questionnaire)
		{
			foreach(QuestionnairePage page in questionnaire.Pages)
			{
				PageCustomProperties properties = new PageCustomProperties(page.CustomProperties);
				System.Xml.XmlDocument doc = new XmlDocument();
				// The build table here is read from the page's custom properties and wrapped in a
				// root element, as in the picker and filestore conversions.
				doc.LoadXml("<root>" + properties.BuildTable + "</root>");
				foreach(System.Xml.XmlAttribute att in doc.SelectNodes("//insertquestion[@questionpart='description']/@name"))
				{
					QuestionnaireQuestion question =page.Questions[att.Value,false];
					if(question==null)
					{
						QuestionnaireCustomProperties quesProp = new QuestionnaireCustomProperties(questionnaire.CustomProperties);
						quesProp.Turbo = false;
						questionnaire.CustomProperties = quesProp.ToString();
						Trace.WriteLine(String.Format("Could not enable turbo feature because of bad legacy layout. Description inserted on non existing id {0}",att.Value));
						return;
					}
					QuestionCustomProperties propQuestion = new QuestionCustomProperties(question.CustomProperties);
					propQuestion.DisableInfoIcon = true;
					question.CustomProperties = propQuestion.ToString();

				}
			}
			QuestionnaireCustomProperties props = new QuestionnaireCustomProperties(questionnaire.CustomProperties);
			props.Turbo = true;
			questionnaire.CustomProperties = props.ToString();

		}

		/// <summary>
		/// Walks the children in order. Sign applet, filestore and streamer elements each produce
		/// an array of questions, the element's own plus its helper questions. Other elements
		/// produce one question each. A group adds its own question first and then its members
		/// through recursion, so members follow their group in the flat list.
		/// </summary>
		private static void _BuildToBackendObjects(INode node, QuestionnaireQuestionCollection questions)
		{
			IEnumerator childEnumerator = node.Children.GetEnumerator();
			while (childEnumerator.MoveNext()) {
				ocf.Interface.Nodes.Interview.Elements.IElement element = childEnumerator.Current as ocf.Interface.Nodes.Interview.Elements.IElement;

				if (element is ocf.Interface.Nodes.Interview.Elements.ISignAppletElement ||
					element is ocf.Interface.Nodes.Interview.Elements.IFilestoreElement ||
					element is ocf.Interface.Nodes.Interview.Elements.IStreamerElement) {
					QuestionnaireQuestion[] els = (QuestionnaireQuestion[]) element.ConvertToBackendObject();
					foreach (QuestionnaireQuestion el in els) {
						questions.Add(el);
					}
				} else if (element != null) {
					QuestionnaireQuestion question = (QuestionnaireQuestion)element.ConvertToBackendObject();
					questions.Add(question);
				} else {
					ocf.Interface.IGroup group = childEnumerator.Current as ocf.Interface.IGroup;
					if (group != null) {
						QuestionnaireQuestion question = (QuestionnaireQuestion)group.ConvertToBackendObject();
						questions.Add(question);
					}
					_BuildToBackendObjects(group, questions);
				}
			}
		}
	}
}
