using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Text.RegularExpressions;

using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Exceptions;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.OCMS.InterviewEditor.LegacyLayoutConversion
{
	/// <summary>
	/// Transformation from tables in tables in main table representation to flat table one.
	/// The class expect that input XML has a root node which will be replaced_
	/// </summary>
	public class TablesInTablesPreprocessor : IPreprocessor
	{
		private readonly DefaultLayoutStore _defaultLayout;

		public TablesInTablesPreprocessor(DefaultLayoutStore defaultLayout)
		{
			if (defaultLayout == null)
				throw new ArgumentNullException("defaultLayout");

			_defaultLayout = defaultLayout;
		}

		/// <summary>
		/// Prerform conversion.
		/// </summary>
		/// <param name="layout">Xml which root element is container element</param>
		/// <param name="container"><see cref="ILayoutableContainer"/> which contains nested tables.</param>
		public void Convert(XmlDocument layout, ILayoutableContainer container)
		{
			if (layout == null)
				throw new ArgumentNullException("layout");

			if (container == null)
				throw new ArgumentNullException("container");

			// Selects every top-level table. The first becomes the main table, and each later one
			// is moved into a new full-width row of it.
			XmlNodeList nestedTables = layout.DocumentElement.SelectNodes("//table[count(ancestor::table) = 0]");
			if (nestedTables != null)
			{
				XmlElement mainTable = null;

				foreach (XmlElement table in nestedTables)
				{
					if (mainTable == null)
					{
						mainTable = table;
						continue;
					}

					//create new row and appened found table
					XmlElement tr = layout.CreateElement("tr");
					mainTable.AppendChild(tr);
					//create new td and append new tr
					XmlElement td = layout.CreateElement("td");
					td.SetAttribute("colspan", "*");
					tr.AppendChild(td);

					//move table from original node to new one (moving is needed as container in defined in other document)
					table.ParentNode.RemoveChild(table);
					td.AppendChild(table);
				}

				// Casts the container to IPage, so non-page containers fail here. GroupProcessor
				// runs before the null check on mainTable.
				string newScript = GroupProcessor(mainTable, container, ((IPage)container).Script, _defaultLayout);
				((IPage)container).Script = newScript;

				if (mainTable != null)
					container.BuildTable = mainTable.OuterXml;
				else
					throw new LayoutLoadException("MainTable cannot be Null.");
			}
		}

		/// <summary> Restore groups in node and its childern based on:
		///          1. Usage of script based on group names (call to parent()).
		///          2. Find the groups based on groupd id
		///            "&lt;table id="PersonalGroup" border="0" cellspacing="0" cellpadding="0"&gt;".
		/// </summary>
		/// <param name="root">Root used for search compatible group nodes.
		///                    <see cref="ILayoutableContainer"/> is a parent for all found groups.</param>
		/// <param name="container"></param>
		/// <param name="script"></param>
		/// <param name="defaultLayout"></param>
		/// <returns>Modified script.</returns>
		private static string GroupProcessor(XmlNode root, ILayoutableContainer container, string script, DefaultLayoutStore defaultLayout)
		{
			if (defaultLayout == null)
				throw new ArgumentNullException("defaultLayout");

			string replacedscript = null;
			// A blank script is treated as null, so no renaming is attempted unless a table is
			// processed later.
			if (script.Trim().Length > 0)
				replacedscript = script;
			
			if (root != null)
			{
				//Process regular table - transform into group.
				//Find child only tables - count(ancestor::table) = 1
				XmlNodeList directChildernTables = root.SelectNodes("//table[count(ancestor::table) = 1]");

				List<XmlElement> tablesToProcess = new List<XmlElement>();
				foreach (XmlElement found in directChildernTables)
					tablesToProcess.Add(found);

				foreach (XmlElement table in tablesToProcess)
				{
					string replacedgroupid = null;

					string groupid = ResourceFacade.Instance.GetText("CommandTexts", "Group_ID");
					string grouptext = ResourceFacade.Instance.GetText("CommandTexts", "Group_Text");
					// A non-blank table id becomes the group id and text, and script references to
					// it are renamed. Otherwise localized defaults are used.
					if (table.Attributes["id"] != null && table.Attributes["id"].Value.Trim().Length > 0)
					{
						replacedgroupid = table.Attributes["id"].Value;
						groupid = table.Attributes["id"].Value.Trim();
						grouptext = null;
					}

					//create unique group id
					if (container.Children[groupid] != null)
					{
						int i = 0;
						while (container.Children[groupid + i.ToString(CultureInfo.InvariantCulture)] != null) i++;
						groupid += i;
					}

					if (grouptext == null)
						grouptext = groupid;

					IGroup group = new Zenleza.OC.Design.Interview.Business.Group(groupid, grouptext, container.CoreLayoutElement.GetLayoutPositioner(), defaultLayout);
					group.Styles = "zenleza_background";

					//add group after creation reason: TableManager.Getrowcount use BuildTable and parent xmltable element (double add).
					container.Children.Add(group);
					group.AddMessage(@"Created new group from layout table: """ + groupid + @""".");

					if (replacedscript != null)
						if (replacedgroupid != null)
							replacedscript = RenameId(replacedscript, replacedgroupid, group.Id, group);

					XmlNodeList questions = table.GetElementsByTagName("insertquestion");
					foreach (XmlElement question in questions)
					{
						string name = question.GetAttribute("name");

						if (name != null && name.Length > 0)
						{
							INode child;
							child = container.Children.FindByUniqueId(name);

							if (child != null)
							{
								//Normal behavior
								container.Children.Remove(child);
								group.Add(child);
								question.SetAttribute("name", child.UniqueID);
							}
							else
								if ((child = group.Children[GetIdFromGroupId(name)]) != null)
								{//Element inserted...
									question.SetAttribute("name", child.UniqueID);
								}
								else
								{//external repsentaion - versions 3.x of oc didn't inserted question by
									//insertquestion but by external representation
									INode externalChild = FindDesendent(container, GetIdFromGroupId(name));
									if (externalChild != null)
									{
										child = NodeCloner.Clone(externalChild);
										group.Add(child);
										question.SetAttribute("name", child.UniqueID);
									}
								}

							if (child == null)
							{
								group.AddMessage("GroupProcessor: Cannot find element \"" + name + "\".");
							}
							else
							{
								if (replacedscript != null)
									replacedscript = RenameElementName(replacedscript, name.Replace(":-", "/"), child.UniqueID.Replace(":-", "/"), group);
							}
						}
					}

					int height;
					// Height is one more than the number of rows, nested rows included.
					height = (table.GetElementsByTagName("tr").Count + 1);


					XmlElement insertGroup = table.OwnerDocument.CreateElement("insertquestion");
					insertGroup.SetAttribute("name", group.UniqueID);
					insertGroup.SetAttribute("height", height.ToString());
					XmlElement newParent = (XmlElement)table.ParentNode;
					newParent.RemoveChild(table);
					newParent.AppendChild(insertGroup);
					// The hosting cell is made full-width once the table is replaced by a group
					// insert.
					newParent.SetAttribute("colspan", "*");
					
					if (replacedscript == null)
						replacedscript = script;

					// Recursion converts tables nested inside this one into subgroups of this
					// group.
					replacedscript = GroupProcessor(table, group, replacedscript, defaultLayout);
					group.BuildTable = table.OuterXml;
				}
			}

			return replacedscript;
		}

		private static string GetIdFromGroupId(string groupName)
		{
			// Returns the text after the last ":-", or the whole name if there is none, e.g.
			// "A:-B:-C" gives "C".
			int lastIndexOf = groupName.LastIndexOf(":-");
			if (lastIndexOf == -1)
				return groupName;
			return groupName.Substring(lastIndexOf + 2);
		}

		private static string RenameId(string script, string oldId, string newId, INode node)
		{
			// Matches .AddElementById("old") with either quote style, requiring the same quote on
			// both sides, and keeps the surrounding spacing.
			string pattern1 = @"(?<one>\.\s*)AddElementById(?<two>\s*\(\s*(?<quot>[\""\']))" +
				Regex.Escape(oldId) + @"(?<three>\k<quot>\s*\))";

			Regex regexObj = new Regex(pattern1);
			int nofReplaceds = regexObj.Matches(script).Count;
			if (nofReplaceds == 0)
				return script;
			node.AddMessage("JavaScript Change: AddElementById( \"" + oldId + "\") to AddElementByQuestionName(\"" + newId + "\") " +
				nofReplaceds + " time" + (nofReplaceds > 1 ? "s" : "") + ".");

			return regexObj.Replace(script, @"${one}AddElementByQuestionName${two}" + newId + @"${three}");
		}

		private static string RenameElementName(string script, string oldId, string newId, INode node)
		{
			// Replaces the id only when it is the entire content of a quoted string.
			string pattern1 = @"(?<=(?<quot>[\""\']))" + Regex.Escape(oldId) + @"(?=\k<quot>)";

			Regex regexObj = new Regex(pattern1);
			int nofReplaceds = regexObj.Matches(script).Count;
			if (nofReplaceds == 0)
				return script;
			node.AddMessage("JavaScript Change: Changed id \"" + oldId + "\" to \"" + newId + "\" " +
				nofReplaceds + " time" + (nofReplaceds > 1 ? "s" : "") + ".");
			return regexObj.Replace(script, newId);
		}

		private static INode FindDesendent(INode node, string id)
		{
			// Depth-first search that returns the first node, itself included, whose Id matches.
			if (node.Id == id)
				return node;

			foreach (INode child in node.Children)
			{
				INode found = FindDesendent(child, id);
				if (found != null)
					return found;
			}

			return null;
		}


	}
}
