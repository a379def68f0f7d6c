/*
 * Moves an interview layout in both directions between the table markup stored on a container's
 * base element and the controls in a Windows Forms designer. BeginLoad works out a progress-bar
 * step and calls ReadLayout. ReadLayout parses the stored layout, or a layout converted from the
 * legacy BuildTable. It places a control for each insert tag at grid coordinates, and during
 * legacy conversion it turns duplicate or unusable label and description parts into new body text
 * elements. It then removes unused extenders and stacks every element that has not been placed
 * below the last row. Flush calls CreateLayout, which scans the container's controls cell by cell
 * on the grid, builds a table with colspan and rowspan cells, and writes it back to Layout. Both
 * directions recurse into nested layout containers.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Exceptions;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.LegacyLayoutConversion;
using Zenleza.OC.OCMS.InterviewEditor.PropertyTypes;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.InterviewEditor
	.LayoutEditor
{
	/// <summary>
	///     Loads a layout into a designer host
	/// </summary>
	public sealed class LayoutLoader
	{
		/// <summary>
		/// Tag name that ReadLayout finds at any depth of the layout XML; each such tag positions
		/// one layout element of one node.
		/// </summary>
		private const string _INSERTNAME = "insert";
		/// <summary>
		/// Class that CreateLayout always writes first on a page's table; the page's own styles
		/// follow it with an OC_ prefix.
		/// </summary>
		private const string _PAGETABLESTYLE = "OCC_layout";

		#region Construction

		/// <summary>
		/// Never instantiated; only the static members are used.
		/// </summary>
		private LayoutLoader()
		{
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Start loading the specified layout
		/// </summary>
		/// <param name="host">The host to load into</param>
		/// <param name="noOfPages">number of pages in a survey</param>
		public static void BeginLoad(
			IDesignerHost host, 
			int noOfPages,
            DefaultLayoutStore defaultLayout)
		{
            // host.RootComponent must also be an ILayoutContainer, because the casts below throw
            // otherwise.
            if (host == null)
                throw new ArgumentNullException("host");
            if (defaultLayout == null)
                throw new ArgumentNullException("defaultLayout");


			int progressElementRange;
			
			// The count includes every descendant, so nested containers make the progress step
			// smaller.
			int numberOfElements = GetNumberOfElements(((ILayoutContainer) host.RootComponent).BaseElement);
			if (numberOfElements < 1)
				progressElementRange = 1;
			else
			{
				// Spreads a budget of 800 progress units over pages and elements with integer
				// division. For example, 2 pages and 50 elements give 800/2/50 = 8. noOfPages must
				// not be zero once there is at least one element.
				progressElementRange = 800/noOfPages/numberOfElements;
				// Integer division can reach zero: 3 pages and 400 elements give 266/400 = 0, so
				// the step is raised to 1.
				if (progressElementRange == 0)
					progressElementRange = 1;
			}

			ReadLayout((ILayoutContainer) host.RootComponent, progressElementRange, defaultLayout);

            // Only pages carry the loaded flag, and it is set only after ReadLayout has returned
            // without throwing.
            IPage page = ((ILayoutContainer)host.RootComponent).BaseElement as IPage;
            if (page != null)
                page.HasLoaded = true;
		}

		/// <summary>
		/// Counts each child as 1 and adds the count of its own descendants when it is a container.
		/// Two children, one of them a container holding three children, give 2 + 3 = 5.
		/// </summary>
		public static int GetNumberOfElements(ILayoutableContainer container)
		{
			int num = 0;
			foreach (INode child in ((INode) container).Children)
			{
				if (child is ILayoutableContainer)
				{
					num += GetNumberOfElements((ILayoutableContainer) child);
				}
				++num;
			}
			return num;
		}

		/// <summary>
		/// Regenerates BaseElement.Layout from the controls' current positions, and also for any
		/// nested containers found in cells.
		/// </summary>
		public static void Flush(ILayoutContainer container)
		{
			CreateLayout(container);
		}

		/// <summary>
		/// A missing or blank part, or the part "field", yields the element's own core layout
		/// element. Any other part name asks the factory for a new extender and gives it properties
		/// from a fresh CommandStack. The factory may return null, and ReadLayout reports that as a
		/// message on the node.
		/// </summary>
		private static ILayoutElement CreateInstance(InsertTagData tagdata, ILayoutable element)
		{
			if (tagdata.Part == null || tagdata.Part.Trim().Length == 0 || tagdata.Part.Trim() == "field" )
			{
				return element.CoreLayoutElement;
			}
			else
			{
				ILayoutExtenderElement extenderElement = ExtenderElementFactory.Instance.Create(tagdata.Part);
				if (extenderElement != null)
					extenderElement.ExtenderProperties = ExtenderPropertiesFacade.Instance.GetExtenderProperties(extenderElement, new CommandStack(0));
				
				return extenderElement;
			}
		}

		private static void ReadLayout(ILayoutContainer container, int progressElementRange, DefaultLayoutStore defaultLayout)
		{
			// Set only when the layout comes from the legacy BuildTable. It gates every
			// conversion-only fix below and the rule that rejects a second core insert.
			bool convertLayout = false;
			ArrayList errors = new ArrayList();
			XmlDocument doc = new XmlDocument();
			Control parentControl = (Control) container;
			string layout = null;

			// A stored Layout takes precedence over BuildTable. When both are blank, layout stays
			// null, no insert tags are read, and every child goes through the stacking pass at the
			// end.
			if (container.BaseElement.Layout.Trim().Length > 0)
			{
				layout = container.BaseElement.Layout;
			}
				// if not there, check BuildTable of previous OCV.
			else if (container.BaseElement.BuildTable.Trim().Length > 0)
			{
				IDictionary legacyIds = new Hashtable();
				// The converter collects error XmlElements, whose message attributes are reported
				// at the end. It also fills legacyIds, which CreateLayout later writes as row id
				// attributes keyed by row number.
				layout = LegacyLayoutConverter.Convert(
					container.BaseElement.BuildTable, container.BaseElement, errors, legacyIds, defaultLayout);
				convertLayout = true;
				container.BaseElement.LegacyIds = legacyIds;
			}

			if (convertLayout && layout != null && layout.Length > 0)
			{
				//Element that are a radiobutton in a checklist must become a checklist in pre OCMS5 projects
				ArrayList commands = new ArrayList();
				StringCollection convertedRadiobuttonList = new StringCollection();
				XmlDocument docTemp = new XmlDocument();
				docTemp.LoadXml(layout);
				XmlElement rootTemp = docTemp.DocumentElement;

				if (rootTemp != null)
				{
					//Possible problem for address validation in pre OCMS
					//Example: an address validation that look like a dropdown has become a radiobutton

					foreach (INode child in ((INode)container.BaseElement).Children)
					{
						if (child is IDropDownElement)
						{
							// Matches an insert for this dropdown that has a non-empty answer
							// attribute and sits under some element other than table. Such a
							// dropdown is queued for conversion to a radio button so that inserts
							// naming an answer can resolve to an option.
							if (rootTemp.SelectSingleNode("//*[name() != 'table']//insert[@name ='" + child.Id + "' and string(@answer) != '']") != null)
							{
								commands.Add(new ConvertElementCommand((IElement)child, typeof(RadioButtonElement), defaultLayout));
								convertedRadiobuttonList.Add(child.Id);
							}
						}
					}
                                
					// The commands run only after the scan, so the Children collection is not
					// changed while it is being enumerated.
					foreach (ICommand command in commands)
					{
						command.Execute();
					}

					foreach (string id in convertedRadiobuttonList)
					{
                        //Search again for the converted element, otherwise it will not be found by the programm
                        IRadioButtonElement newCreatedRadio = (IRadioButtonElement)((INode)container.BaseElement).Children[id];

                        //It is possible that a radiobut answer has more layoutelements linked, now remove this element
                        //otherwise a crash in pre OCMS5 projects when the .oce with odd formatted va
                        //is changing into a traditional layout format in ocms5
                        foreach (IRadioButtonOption option in ((INode)newCreatedRadio).Children)
                        {
                            // Each option's existing layout element controls leave both their
                            // parent control and the designer's site container. The options are
                            // then placed again only from the insert tags or by the stacking pass.
                            foreach (ILayoutElement layoutElement in ((ILayoutable)option).GetLayoutElements())
                            {
                                Control control = (Control) layoutElement;
                                if (control.Parent != null)
                                {
                                    control.Parent.Controls.Remove(control);
                                    control.Site.Container.Remove(control);
                                }      
                            }
                        }
					}
				}
			}

			// extenderList holds layoutables still waiting to be placed, with radio buttons
			// represented by their options; an entry leaves the list when its core element is
			// placed. usedExtenders holds extender controls placed from tags. nodes holds
			// layoutables whose core element was placed. multipleLayoutElementList holds elements
			// to delete after the insert loop.
			ArrayList extenderList = new ArrayList();
			ArrayList usedExtenders = new ArrayList();
			ArrayList nodes = new ArrayList();
			ArrayList multipleLayoutElementList = new ArrayList();
			
			foreach (INode child in ((INode) container.BaseElement).Children)
			{
				if (child is IRadioButtonElement)
				{
					foreach (ILayoutable answer in child.Children)
					{
						extenderList.Add(answer);
					}
				}
				else
				{
					extenderList.Add((ILayoutable) child);
				}
			}

			// One extra side-by-side column for every full 700 waiting items. For example, 1500
			// items give 2 extra columns, so the stacking pass cycles over 3 columns.
			int extraColumns = extenderList.Count / 700;

			if (layout != null)
			{
				doc.LoadXml(layout);
				XmlElement root =	 doc.DocumentElement;

				if (root != null)
				{
					XmlNodeList list = root.GetElementsByTagName(_INSERTNAME);
				
					foreach (XmlElement node in list)
					{
						InsertTagData tagData = new InsertTagData(node);

						// Returns null for an id the container does not hold, and that case is
						// reported as a message after the branch.
						INode nodeElementTemp = ((INode)container.BaseElement).Children.FindByUniqueId(tagData.Id);
					
						ILayoutable nodeElement;
						// An insert with an answer attribute on a radio button targets one option.
						// An unknown answer id leaves nodeElement null, which is reported as a
						// missing element.
						if (nodeElementTemp is IRadioButtonElement && tagData.AnswerId != null)
						{
							nodeElement = (ILayoutable)nodeElementTemp.Children[tagData.AnswerId];
						}
						else
						{
							nodeElement = (ILayoutable)nodeElementTemp;
						}
						
						if (nodeElement != null)
						{
							if (convertLayout)
							{
								IInputElement inputElement = nodeElement as IInputElement;
								// The hideicons attribute is honoured only for converted legacy
								// layouts, and only on input elements.
								if (inputElement != null && node.Attributes["hideicons"] != null &&
									node.Attributes["hideicons"].Value == "true")
									inputElement.ShowIcons = false;
							}


							ILayoutElement layoutElement = CreateInstance(tagData, nodeElement);
							if (layoutElement == null)
								((INode) nodeElement).AddMessage("Could not find layout element for \"" + tagData.Id +
									"\" of type \"" + nodeElement.GetType() + "\".");
							else
							{
								if (convertLayout)
								{
									// A sign applet always starts at column 0 and spans all of the
									// container's columns, whatever the insert said.
									if (nodeElement is ISignAppletElement)
									{
										// force to full msg text width
										tagData.Left = 0;
										tagData.Width = container.BaseElement.Columns;
									}

									//There is a problem with a .NET bug,
									//that sometimes creates conflict when two or more elements are using an extender
									//The fix was: .NET creates an extra useless extender, so that the conflict is taken away
									//In this upgrade we can, should remove them, otherwise we get duplicate elements in the layout

									//Detect if this is a useless duplicate extender
									if (layoutElement is ILayoutExtenderElement)
									{
										//Better of the lot is to check if the message.Id, hideicons. is also ILayoutExtenderElement
										//Not the one layoutElement that was found
										bool isItAForceExtender = false;	

										// Looks for another insert with the same name and the same
										// answer (both absent or equal) whose questionpart is
										// absent or "field". A match means the element's field is
										// placed, so its label or description extender can stay.
										foreach (XmlElement node_iLayoutExtenderElementCheck in list)
										{
											if (node_iLayoutExtenderElementCheck.Attributes["name"].Value == node.Attributes["name"].Value)
											{
												if ( (node_iLayoutExtenderElementCheck.Attributes["answer"] == null && node.Attributes["answer"] == null) || 
													(node_iLayoutExtenderElementCheck.Attributes["answer"] != null &&  node.Attributes["answer"] != null 
													&& node_iLayoutExtenderElementCheck.Attributes["answer"].Value == node.Attributes["answer"].Value)
													)
												{
													if (node_iLayoutExtenderElementCheck.Attributes["questionpart"] == null ||
														node_iLayoutExtenderElementCheck.Attributes["questionpart"].Value == "field")
													{
														isItAForceExtender = true;
														break;
													}
												}
											}
										}

										// With no field insert for a non-radio element, the
										// element itself is queued for deletion. Its label or
										// description text survives as a new body text element
										// positioned by this insert.
										if (isItAForceExtender == false
											&& !(nodeElement is IRadioButtonElement)
											)
										{
											// Queues each element once even when several of its
											// parts appear, and advances the progress bar once per
											// queued element.
											if (multipleLayoutElementList.IndexOf(nodeElement) < 0)
											{
												//Add the element to a multipleLayoutElementList so that this has to be 
												//removed after the loop that reads all the insert tags in the msxml file
												multipleLayoutElementList.Add(nodeElement);
												StatusBarFacade.Instance.IncrementProgressBar(progressElementRange);
											}

											string newNodeId = null;

											// newNodeId is only tested for null. Only label and
											// description parts are converted; any other extender
											// part continues to placement unchanged.
											if (layoutElement is LabelLayoutElement)
												newNodeId = ((INode) nodeElement).Text;
											else if (layoutElement is DescriptionLayoutElement)
												newNodeId = ((INode) nodeElement).Description;

											if (newNodeId != null)
											{
												// convert unapplicable label/desc/.. to bodytext
												if (nodeElement is IHeaderElement)
												{
													// A header becomes a new HeaderElement built from it
													// with a reset layout; anything else goes through
													// CreateLabelElement. AddElement then makes the new
													// id unique within the container.
													nodeElement = new HeaderElement((IElement)nodeElement);
													nodeElement.ResetLayout(container.GetLayoutPositioner(), defaultLayout);
												}
												else
												{
													nodeElement = CreateLabelElement(
														nodeElement, container, defaultLayout);
												}
												AddElement(nodeElement, container.BaseElement);

												// Adding the new element to extenderList lets the
												// placement check below accept its core element, and
												// the placement then removes it again.
												extenderList.Add(nodeElement);

												// The insert's coordinates now apply to the new
												// element's core control instead of the extender.
												layoutElement = nodeElement.CoreLayoutElement;

												((INode) nodeElement).AddMessage(
													"Body text \"" + ((INode) nodeElement).Id + "\" added because no field part was used in layout.");
											}
										}
										else
										{
											// control cannot show field: convert label/desc/... to unidentified bodytext.
											if (layoutElement is LabelLayoutElement)
											{
												// The label is not usable when the element does not
												// support a label extender, or when its label
												// extender was already placed by an earlier insert.
												// In both cases it becomes body text, and the
												// original keeps its field.
												IUsesLabelExtender usesLabelExtender = nodeElement as IUsesLabelExtender;
												if (usesLabelExtender == null ||
													usedExtenders.IndexOf(usesLabelExtender.ExtenderLayoutElement) > -1)
												{
													ILayoutable oldNodeElement = nodeElement;

													// convert unapplicable label/desc/.. to bodytext
													if (nodeElement is IHeaderElement)
													{
														nodeElement = new HeaderElement((IElement)nodeElement);
														nodeElement.ResetLayout(
															container.GetLayoutPositioner(), defaultLayout);
													}
													else
													{
														nodeElement = CreateLabelElement(
															nodeElement, container, defaultLayout);
													}
													AddElement(nodeElement, container.BaseElement);

													extenderList.Add(nodeElement);

													layoutElement = nodeElement.CoreLayoutElement;

													((INode) nodeElement).AddMessage(
														"Added new body text element because label was not applicable or duplicated on element \"" + ((INode) oldNodeElement).Id + "\".");
													((INode) oldNodeElement).AddMessage(
														"Element \"" + ((INode) oldNodeElement).Id + "\" had a label that was not applicable or a duplicate. It was converted into body text: \"" +
														((INode) nodeElement).Id + "\".");
												}
											}
											else if (layoutElement is DescriptionLayoutElement)
											{
												// Same rule as for labels, but a description always
												// becomes a LabelElement, even on a header.
												IUsesDescriptionExtender usesDescExtender = nodeElement as IUsesDescriptionExtender;
												if (usesDescExtender == null ||
													usedExtenders.IndexOf(usesDescExtender.ExtenderLayoutElement) > -1)
												{
													ILayoutable oldNodeElement = nodeElement;

													// convert unapplicable label/desc/.. to bodytext
													nodeElement = CreateLabelElement(
															nodeElement, container, defaultLayout);
													AddElement(nodeElement, container.BaseElement);

													extenderList.Add(nodeElement);

													layoutElement = nodeElement.CoreLayoutElement;

													((INode) nodeElement).AddMessage(
														"Added new body text element because description was not applicable or duplicated on element \"" + ((INode) oldNodeElement).Id + "\".");
													((INode) oldNodeElement).AddMessage(
														"Element \"" + ((INode) oldNodeElement).Id + "\" had a description that was not applicable or a duplicate. It was converted into body text: \"" +
														((INode) nodeElement).Id + "\".");
												}
											}
											else if (layoutElement is SelectorLayoutElement)
											{
												// An unsupported or already used date selector is
												// dropped: continue skips placement for this insert
												// only.
												IUsesSelectorExtender selectorExtender = nodeElement as IUsesSelectorExtender;
												if (selectorExtender == null ||
													usedExtenders.IndexOf(selectorExtender.ExtenderLayoutElement) > -1)
												{
													((INode) nodeElement).AddMessage(
														"Removed duplicate or non applicable date selector for element: \"" + ((INode) nodeElement).Id + "\".");

													continue;
												}
											}
										}
									}
								}

								// New extenders and converted elements may not yet be bound to
								// their node, so they are bound here before placement.
								if (layoutElement.BaseElement == null)
									layoutElement.Initialize(nodeElement);

								IContainer tempControlContainer = ((IComponent) container).Site.Container;

								// Outside conversion every insert is placed. During conversion an
								// extender is always placed, but a core element is placed only
								// while its node is still waiting in extenderList. This makes a
								// second core insert for the same node a reported duplicate.
								if (!convertLayout 
									|| !(layoutElement is ILayoutElementCore)
									|| extenderList.IndexOf(nodeElement) > -1 )
								{
									tempControlContainer.Add((IComponent) layoutElement);

									//Move these primark elements that were processed to another list, the others need further
									//processing
									if (layoutElement is ILayoutElementCore)
									{
										// Leaving extenderList marks the node as placed, so the
										// stacking pass skips it.
										extenderList.Remove(nodeElement);
										StatusBarFacade.Instance.IncrementProgressBar(progressElementRange);
										nodes.Add(nodeElement);
									}
									else
									{
										usedExtenders.Add(layoutElement);
									}

									Control control = layoutElement as Control;
									if (control != null)
									{
										// Tag values are grid units and become pixels. For
										// example, Top 3 with GridSizeY 20 gives 60 px, and Width
										// 5 with GridSizeX 12 gives 60 px.
										control.Top = tagData.Top * container.BaseElement.GridSizeY;
										control.Left = tagData.Left * container.BaseElement.GridSizeX;
										control.Width = tagData.Width * container.BaseElement.GridSizeX;
										control.Height = tagData.Height * container.BaseElement.GridSizeY;

										parentControl.Controls.Add(control);
									}

									if (layoutElement is ILayoutContainer)
									{
										// A placed nested container reads its own stored layout
										// into its own control with the same progress step.
										ReadLayout(
											(ILayoutContainer) layoutElement, progressElementRange, defaultLayout);
									}
								}
								else
								{
									((INode) nodeElement).AddMessage(
										"Element: \"" + tagData.Id + "\" was placed in the layout twice. Duplicate Removed.");
								}
							}
						}
						else
							((INode) container.BaseElement).AddMessage(
								"Could not find Element: \"" + tagData.Id + "\" that is specified in the layout.");
						
					}
				}
			}

			
			// Extenders that belong to a placed node but were never named by any insert are
			// removed. For an option, the extenders are taken from its parent radio button.
			foreach (ILayoutable answer in nodes)
			{
				ILayoutElement[]  extenders;
				if (answer is IRadioButtonOption)
				{
					extenders = ((ILayoutable)((INode)answer).Parent).GetLayoutElements();
				}
				else
				{
					extenders = answer.GetLayoutElements();
				}

				foreach (ILayoutElement extender1 in extenders)
				{
					ILayoutExtenderElement extender2 = extender1 as ILayoutExtenderElement;
					if (extender2 != null && usedExtenders.IndexOf(extender2) < 0)
					{
						extender2.Remove();
					}
				}
			}

			// Elements replaced by body text leave their parent and the waiting list, so the
			// stacking pass does not place them.
			foreach (ILayoutable node in multipleLayoutElementList)
			{
				((INode) node).Parent.Children.Remove((INode)node);
				extenderList.Remove(node);
			}
            
            //Multiple Element_OptionElement heeft er twee layoutelements die closed  zouden moeten zijn,
            //controlleer deze om te kijken of deze gesloten is, zo ja maak het geheel open
		    {
		        // Builds the stacking order. A radio button whose options are all still waiting is
		        // added once as the whole element. If any sibling was already placed, each waiting
		        // option is added on its own, and every other waiting item is added as it is.
		        ArrayList checkExtenderList = new ArrayList();

                foreach (ILayoutable o in extenderList)
                {
                    if (o is IRadioButtonOption)
                    {
                        if (checkExtenderList.IndexOf(((INode)o).Parent) < 0)
                        {
                            bool allParentChildsAreClosed = true;

                            foreach (ILayoutable childControl in ((INode) o).Parent.Children)
                            {
                                if (extenderList.IndexOf(childControl) < 0)
                                {
                                    checkExtenderList.Add(o);
                                    allParentChildsAreClosed = false;
                                    break;
                                }
                            }
                            if (allParentChildsAreClosed)
                            {
                                checkExtenderList.Add(((INode)o).Parent);
                            }
                        }
                    }
                    else
                    {
                        checkExtenderList.Add(o);
                    }
                }

                int nodesEncounteredWidth = 0;
                int cellLeftDimensionAccumulator = 0;
                int index = 0;
		        // Width of one stacking column in pixels, rounded down to a grid multiple. For
		        // example, 25 columns of 12 px with one extra column give 300/2 = 150, which
		        // rounds down to 144.
		        int pageWidth = container.BaseElement.Columns * container.BaseElement.GridSizeX /(extraColumns + 1);
		        pageWidth -= pageWidth % container.BaseElement.GridSizeX;
		        int offset = 0;
		        int offsetRow = 0;
	            foreach (ILayoutable o in checkExtenderList)
				{
					// Only items whose core is a control or is missing get a new column and
					// offset; any other item reuses the previous offset and column.
					if (o.CoreLayoutElement == null || o.CoreLayoutElement is Control)
					{
						if (extraColumns > 0)
						{
                            Control controlTemp = o.CoreLayoutElement as Control;
                            // An item shares a row with the previous one only when both the
                            // previous width and its own width fit in one column. index then
                            // cycles from 0 to extraColumns; any other case restarts at column 0.
                            if (controlTemp != null && nodesEncounteredWidth <= pageWidth && controlTemp.Width <= pageWidth)
							    {
								    cellLeftDimensionAccumulator = index * pageWidth;

							        index = (index + 1) % (extraColumns + 1);
							    }
							    else
							    {
								    cellLeftDimensionAccumulator = 0;
								    index = 0;
							    }

						    if (controlTemp != null)
						        nodesEncounteredWidth = controlTemp.Width;
						    }
							
						// Column 0 starts a new row below the container's current last row. The
						// later columns of that row reuse the same offsetRow.
						if (cellLeftDimensionAccumulator == 0)
						{
							offsetRow = container.GetLastRow();
						}

					    // Shifts the item so its topmost control lands on offsetRow. For example,
					    // last row 12, GridSizeY 20 and highest point 40 give an offset of 200.
					    offset = offsetRow * container.BaseElement.GridSizeY - GetHighestPoint(o);
					}

					// Every layout element of the item joins the site container; controls are
					// moved by the row offset and the column's left edge and then parented.
					foreach (ILayoutElement element in o.GetLayoutElements())
					{
						IContainer tempControlContainer = ((IComponent) container).Site.Container;
						tempControlContainer.Add((IComponent) element);

                        //Operate on layoutelement if this is a control ///////
						Control tmpControl = element as Control;
						if (tmpControl != null)
						{		
							tmpControl.Top += offset;
							tmpControl.Left += cellLeftDimensionAccumulator;

							parentControl.Controls.Add(tmpControl);
						}
					}

					if (o is ILayoutableContainer)
					{
						ReadLayout(((ILayoutableContainer) o).CoreLayoutElement, progressElementRange, defaultLayout);
					}

					StatusBarFacade.Instance.IncrementProgressBar(progressElementRange);
				}

				// Messages collected by the legacy converter are reported on this container once
				// placement is finished.
				foreach (XmlElement error in errors)
				{
					if (error.Attributes["message"] != null)
					{
						((INode) container.BaseElement).AddMessage(error.Attributes["message"].Value);
					}
				}
			}
		}

		/// <summary>
		/// Returns the smallest Top among the element's layout elements, each of which must be a
		/// Control. An element without layout elements throws instead of returning int.MaxValue.
		/// </summary>
		private static int GetHighestPoint(ILayoutable element)
		{
			int top = Int32.MaxValue;
			
			foreach (ILayoutElement e in element.GetLayoutElements())
			{
				Control control = (Control) e;
				if (control.Top < top)
					top = control.Top;
			}

			if (top == Int32.MaxValue)
				throw new ApplicationException("Element has no layout elements");

			return top;
		}

		#region Layout writing

		/// <summary>
		/// Records a rowspan cell covering columns CellStart to CellEnd up to row SpanToRow.
		/// CreateLayout uses it to skip those columns in later rows and to shrink the attribute
		/// when an empty row is dropped.
		/// </summary>
		private struct RowSpanData
		{
			private readonly int _spanToRow;
			private readonly int _cellStart;
			private readonly int _cellEnd;
			private readonly XmlAttribute _rowSpanAttribute;


			public RowSpanData(int spanToRow, int cellStart, int cellEnd, XmlAttribute rowSpanAttribute)
			{
				_spanToRow = spanToRow;
				_cellStart = cellStart;
				_cellEnd = cellEnd;
				_rowSpanAttribute = rowSpanAttribute;
			}

			public int SpanToRow
			{
				get { return _spanToRow; }
			}

			public int CellStart
			{
				get { return _cellStart; }
			}

			public int CellEnd
			{
				get { return _cellEnd; }
			}

			public XmlAttribute RowSpanAttribute
			{
				get { return _rowSpanAttribute; }
			}

			/// <summary>
			/// Compares only the three numbers, not the attribute. ArrayList.Remove therefore
			/// removes the first entry with equal span and columns, and obj must be a RowSpanData
			/// for the unboxing cast to succeed.
			/// </summary>
			public override bool Equals(Object obj)
			{
				//Check by value type
				RowSpanData m = (RowSpanData)obj;
				return ((m._spanToRow == _spanToRow) && (m._cellStart == _cellStart) && (m._cellEnd == _cellEnd) );
			}

			public static bool operator ==(RowSpanData a, RowSpanData b)
			{
				return a.Equals(b);
			}

			public static bool operator !=(RowSpanData a, RowSpanData b)
			{
				return !a.Equals(b);
			}

			public override int GetHashCode()
			{
				return ( _spanToRow.GetHashCode() ^ _cellStart.GetHashCode() ^ _cellEnd.GetHashCode() );
			}
		}

		private static void CreateLayout(ILayoutContainer container)
		{
			Control control = container as Control;
			if (control == null)
				return;

			XmlDocument xDoc = new XmlDocument();
			// Snapshot of the child controls. FindElementsInCell removes each control from it when
			// a cell claims it, so no control is written twice.
			ArrayList remainingControls = new ArrayList(control.Controls);
			IList controlsFound = new ArrayList();
			IList rowSpanData = new ArrayList();

			int gridX = container.BaseElement.GridSizeX;
			int gridY = container.BaseElement.GridSizeY;
			int columns = container.BaseElement.Columns;
			int width = control.Width;
			int rowCounter = 1;
			int lastRow;
			// A root takes its last row from GetLastRow. Any other container derives it from its
			// height, so 95 px at GridSizeY 20 gives 4 + 1 = 5.
			if (container is ILayoutRoot)
				lastRow = container.GetLastRow() + 1;
			else
				lastRow = (control.Height / gridY) + 1;

			//set height to 1 grid
			foreach (ILayoutable element in ((INode) container.BaseElement).Children)
			{
				// Controls above the top edge are moved to 0 and shortened to no less than one
				// grid row. Top -5 with height 30 and grid 20 gives height 25; with height 22 it
				// gives 20.
				foreach (ILayoutElement element2 in element.GetLayoutElements())
				{
					Control c = element2 as Control;
					if (c != null)
					{
						if (c.Top < 0)
						{	
							int difference = -c.Top;
							if (c.Height - difference < gridY)
							{
								c.Height = gridY;
							}
							else
							{
								c.Height -= difference;
							}
							c.Top = 0;
						}
					}
				}
			}


			XmlElement table = xDoc.CreateElement("table");

			IPage page = container.BaseElement as IPage;
			if (page != null)
			{
				if (page.Styles.Trim().Length > 0)
				{
					// Each space-separated style gets the OC_ prefix, so "wide dark" produces the
					// class "OCC_layout OC_wide OC_dark".
					string[] extraTableClasses = page.Styles.Trim().Split(' ');
					for (int i = 0; i < extraTableClasses.Length; i++)
					{
						extraTableClasses[i] = "OC_" + extraTableClasses[i].Trim();
					}

					table.SetAttribute("class", _PAGETABLESTYLE + " " +
						string.Join(" ", extraTableClasses));
				}
				else
				{
					table.SetAttribute("class", _PAGETABLESTYLE);

				}
			}
			else 
			{
				// A container that is not a page starts at the second grid row and stops one row
				// earlier than computed.
				++rowCounter;
				--lastRow;
			}

			table.SetAttribute("cellpadding", "0");
			table.SetAttribute("cellspacing", "0");

			XmlElement columnGroup = xDoc.CreateElement("colgroup");
			// Each column gets an equal percentage, written with invariant culture; 8 columns give
			// "width:12.5%".
			columnGroup.SetAttribute("style",  "width:" + (((float) 100) / columns).ToString(CultureInfo.InvariantCulture) + "%");
			columnGroup.SetAttribute("span", columns.ToString(CultureInfo.InvariantCulture));

			for (int i = 0; i < columns ; i++)
			{
				XmlElement columnNode = xDoc.CreateElement("col");
				columnGroup.AppendChild(columnNode);
			}
			table.AppendChild(columnGroup);

			// The loop runs at least once and covers rows rowCounter to lastRow inclusive.
			do
			{
				XmlElement row = xDoc.CreateElement("tr");

				if (container.BaseElement.LegacyIds != null && container.BaseElement.LegacyIds[rowCounter] != null)
				{
					row.SetAttribute("id", (string) container.BaseElement.LegacyIds[rowCounter]);
				}

				int col = 1;
				do
				{  // negate any column with a rowspan
					bool colsClaimed = false;
					// Spans that ended before this row are removed, and --i keeps the index on the
					// next entry. A column still covered by a live span gets no td.
					for (int i = 0; i < rowSpanData.Count; i++)
					{
						RowSpanData data = (RowSpanData) rowSpanData[i];
						if (rowCounter <= data.SpanToRow)
						{
							if (col >= data.CellStart && col <= data.CellEnd)
							{
								colsClaimed = true;
							}
						}
						else 
						{
							rowSpanData.Remove(data);
							--i;
						}
					}

					if (colsClaimed)
					{
						++col;
						continue;
					}
					// claimed column

					XmlElement td = xDoc.CreateElement("td");

					controlsFound.Clear();
                    
					// A cell starts as one grid unit, and FindElementsInCell can enlarge it to fit
					// a larger control found in it.
					int cellWidth = gridX;
					int cellHeight = gridY;
					
					FindElementsInCell(
						x: ((col - 1) * gridX), 
						y: ((rowCounter - 1) * gridY), 
						width: ref cellWidth, 
						height: ref cellHeight, 
						xBounds: width, 
						remainingControls: remainingControls, 
						controlsFound: controlsFound, 
						gridX: gridX,
                        gridY: gridY);

					// Pixel size becomes grid units with integer division. A span running past the
					// last column is cut back; for example, 10 columns, col 8 and width 5 give 13
					// > 11, so the width becomes 3.
					int neededWidth = cellWidth / gridX;
					int neededHeight = cellHeight / gridY;
                    
					if (neededWidth + col > columns + 1)
					{
						neededWidth -= (neededWidth + col) - columns - 1;
					}

					if (neededWidth > 1)
					{
						XmlAttribute colspan = xDoc.CreateAttribute("colspan");
						colspan.Value = (neededWidth).ToString(CultureInfo.InvariantCulture);
						td.Attributes.Append(colspan);
					}
					if (neededHeight > 1)
					{
						XmlAttribute rowspan = xDoc.CreateAttribute("rowspan");
						rowspan.Value = (neededHeight).ToString(CultureInfo.InvariantCulture);
						td.Attributes.Append(rowspan);
						// Row 3 with height 2 claims columns col to col + width - 1 through row 4.
						rowSpanData.Add(new RowSpanData(rowCounter + neededHeight -1, col, col + neededWidth - 1, rowspan));
					}
				
					foreach (Control layoutable in controlsFound)
					{
						ILayoutElement layoutElement = layoutable as ILayoutElement;
						if(layoutElement != null)
						{
							// Each element writes its own markup into the cell, and a nested
							// container regenerates its stored layout at the same time.
							XmlNode layout = layoutElement.GetLayout(td);
							if(layout != null)
								td.AppendChild(layout);

							if(layoutElement is ILayoutContainer)
								CreateLayout((ILayoutContainer) layoutElement);
						}
					}

					col += neededWidth;
					row.AppendChild(td);

				}while(col <= columns);
			
				// A row without any td means every column was covered by a rowspan. The row is not
				// written, and each live span is shortened by one.
				if(row.HasChildNodes)
				{
					table.AppendChild(row);
				}
				else
				{
					// possibly crashed before
					if (rowSpanData.Count < 1)
						throw new ApplicationException("Error creating layout: Empty row without any rowspan elements.");
					
					// decrement rowSpan so we start at this same rowCounter again without needing to create 
					// a row we know is going to be empty.
					foreach (RowSpanData data in rowSpanData)
					{
						// The struct holds a reference to the attribute, so changing its value
						// edits the td in the document. An attribute already detached has no owner
						// and is skipped. A span of 2 or less loses the attribute instead of
						// becoming 1.
						if (data.RowSpanAttribute.OwnerElement != null)
						{
							int spanned = int.Parse(data.RowSpanAttribute.Value);
							if (spanned <= 2)
								data.RowSpanAttribute.OwnerElement.RemoveAttributeNode(data.RowSpanAttribute);
							else
								data.RowSpanAttribute.Value = (int.Parse(data.RowSpanAttribute.Value) - 1).ToString();
						}
					}
				}

			}while(rowCounter++ < lastRow);
			
			xDoc.AppendChild(table);

			// override default layout.
			container.BaseElement.Layout = xDoc.OuterXml;
		}

        /// <summary>
        /// Scans the remaining controls from the end. A control whose top-left corner lies in the
        /// cell is claimed. If it is wider or taller than the cell by more than half a grid unit,
        /// the cell grows to its size, with width capped at xBounds, and the scan restarts so
        /// controls inside the larger area are claimed too. A control starting to the left but
        /// overlapping the cell within its rows is also claimed, and one starting at or beyond
        /// xBounds is discarded.
        /// </summary>
        private static void FindElementsInCell(
			int x, 
			int y, 
			ref int width, 
			ref int height, 
			int xBounds, 
			IList remainingControls, 
			IList controlsFound,
			int gridX, int gridY)
        {
			int i = remainingControls.Count;

			while (--i >= 0)
			{
                Control control = (Control)remainingControls[i];
				if (control.Left >= x && 
					control.Left < x + width && 
					control.Top >= y && 
					control.Top < y + height)
				{
					remainingControls.Remove(control);
                    controlsFound.Add(control);
                    {
						// expand width according to width of controls
                        if (control.Width - width > gridX / 2)
                        {
						    width = control.Width;
						    if (width > xBounds)
							    width = xBounds;
						    // Restarting at Count is needed because the loop pre-decrements i and
						    // the list just shrank by one. With gridX 20, a 65 px control grows
						    // the cell to 65, which CreateLayout turns into 3 columns.
						    i = remainingControls.Count;
					    }

						if (control.Height - height > gridY / 2)
						{
							height = control.Height;
							i = remainingControls.Count;
						}
					}
				}
                else if (control.Left + control.Width > x && 
					control.Left < x + width && 
					control.Top >= y && 
					control.Top < y + height)
				{
					// check if control spans more than 1 cell of width
					remainingControls.Remove(control);
					controlsFound.Add(control);
				}
				else if (control.Left >= xBounds )
				{
					// remove if is off table - produces crash.
					remainingControls.Remove(control);
				}
			}
		}
		#endregion

		/// <summary>
		/// The first matching interface in this order decides which LabelElement constructor copies
		/// the source. A new element without a core layout element gets a fresh layout from the
		/// container's positioner.
		/// </summary>
		private static ILabelElement CreateLabelElement(
			INode element, ILayoutContainer container, DefaultLayoutStore defaultLayout)
		{
			ILabelElement node;
			if (element is ILabelElement)
				node = new LabelElement((ILabelElement) element);
			else if (element is ITextBoxElement)
				node = new LabelElement((ITextBoxElement) element);
			else if (element is IInputElement)
				node = new LabelElement((IInputElement) element);
			else if (element is IElement)
				node = new LabelElement((IElement) element);
			else
				throw new LayoutLoadException("Cannot covert '" + element.Id + "' of type '" + element.GetType().ToString() + "' to bodytext;");
             
			if (((ILayoutable) node).CoreLayoutElement == null)
				((ILayoutable) node).ResetLayout(container.GetLayoutPositioner(), defaultLayout);

			return node;
		}

		/// <summary>
		/// On an id clash, numbers from 1 upward are appended until the id is free. If "Intro" and
		/// "Intro1" exist, the new element becomes "Intro2".
		/// </summary>
		private static void AddElement(INode element, INode parent)
		{
			string id = element.Id;
			int index = 0;
			if(parent.Children[id] != null)
			{
				while (parent.Children[id + ++index] != null);
				element.Id = id + index;
			}
			parent.Children.Add(element);
		}

		#endregion
	}
}
