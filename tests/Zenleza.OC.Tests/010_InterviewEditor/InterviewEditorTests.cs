/*
 * Exercises the questionnaire editor plug-in in the shared test host as a user would. Editors are
 * opened from the host's menu, and nodes are added through the editor's menus, shortcut keys,
 * context menus and drag and drop. Results are read from the questionnaire, the property grid, the
 * tree and saved layouts. Private members are reached by reflection through Field, Call and
 * Select. Modal windows are answered by WhenShown handlers, which must be registered before the
 * click that opens them. Temporary files get new names under the temp path and are deleted in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor;
using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.OCMS.InterviewEditor.Controls;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.Plugins.Services.Impl;
using Zenleza.OC.Tests.Host;
using static Zenleza.OC.Tests.Host.HostDriver;

namespace Zenleza.OC.Tests.InterviewEditor
{
    /// <summary>
    /// The questionnaire editor as the designer loads it: File > New > Questionnaire opens the
    /// tree editor, and each job runs through the editor's menus and the host's windows.
    /// </summary>
    [Collection("Host")]
    public class InterviewEditorTests
    {
        /// <summary>
        /// The shared host; its main form owns every editor these tests open.
        /// </summary>
        private readonly HostFixture _host;

        public InterviewEditorTests(HostFixture host)
        {
            _host = host;
            // The main form is shown before each test, since every editor opened below is found
            // among its MDI children.
            _host.Application.GetMainForm().Show();
        }

        /// <summary>
        /// Finds the method among non-public instance methods only, so a public or overloaded name
        /// cannot be reached this way. DoEvents afterwards lets the messages the call posted run
        /// before the test reads the result.
        /// </summary>
        private static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
            Application.DoEvents();
        }


        /// <summary>
        /// The editor plug-in, looked up by its name each time the property is read.
        /// </summary>
        private IPlugin PlugIn
        {
            get { return PlugInFacade.Instance.GetPlugIn("InterviewEditor"); }
        }

        private InterviewTreeForm NewQuestionnaire()
        {
            _host.Application.GetMenuItem("mnuNewInterview", PlugIn).PerformClick();
            Application.DoEvents();
            // The editor just created is taken as the last InterviewTreeForm among the MDI
            // children.
            return _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
        }

        private static IQuestionnaire Questionnaire(InterviewTreeForm editor)
        {
            // The editor keeps the questionnaire it shows in its private _interview field.
            return Field<IQuestionnaire>(editor, "_interview");
        }

        internal static void Select(InterviewTreeForm editor, INode node)
        {
            // Setting the non-public SelectedNode property chooses the node the next menu action
            // works on; DoEvents lets the updates that the selection posts run.
            editor.GetType().GetProperty("SelectedNode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, node);
            Application.DoEvents();
        }

        internal static void AddElement(InterviewTreeForm editor, Type type)
        {
            // The same type also has menu items under other menus, such as Convert to, so the item
            // is chosen by its owner being the Add menu.
            string addMenu = Field<ToolStripItem>(editor, "_groupAddMenuItem").Name;
            IDictionary<object, IInterviewNodeTypeSpecifier> menuMap = Field<IDictionary<object, IInterviewNodeTypeSpecifier>>(editor, "_menuMap");
            ((ToolStripItem)menuMap.First(m => m.Value.Type == type && ((ToolStripItem)m.Key).OwnerItem != null && ((ToolStripItem)m.Key).OwnerItem.Name == addMenu).Key).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void NewQuestionnaireHasOnePageWithAHeader()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            // Assert.Single returns the only child, so these two lines require exactly one page
            // holding exactly one header.
            IPage page = Assert.IsAssignableFrom<IPage>(Assert.Single(Questionnaire(editor).Children));
            Assert.IsAssignableFrom<IHeaderElement>(Assert.Single(page.Children));
        }

        [Fact]
        public void EditingAddsNodesSetsPropertiesUndoesAndPastes()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IQuestionnaire questionnaire = Questionnaire(editor);
            IPage page = (IPage)questionnaire.Children[0];

            // Selecting the questionnaire before Add Page and the page before Add Group decides
            // where each new node goes. An added element becomes the selection, so the page is
            // selected again before every add.
            Select(editor, questionnaire);
            Field<ToolStripItem>(editor, "_addPageMenuItem").PerformClick();
            Select(editor, page);
            Field<ToolStripItem>(editor, "_addGroupMenuItem").PerformClick();
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.RadioButtonElement));
            // Two pages in all, and on the first page its header plus the group, the text box and
            // the radio button.
            Assert.Equal(2, questionnaire.Children.Count);
            Assert.Equal(4, page.Children.Count);

            INode textBox = page.Children.OfType<ITextBoxElement>().Single();
            Select(editor, textBox);
            // Values are set through the grid's selected object and its TypeDescriptor properties,
            // the way the grid edits them, and must reach the node.
            object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
            TypeDescriptor.GetProperties(shown)["Text"].SetValue(shown, "Your name");
            Assert.Equal("Your name", textBox.Text);
            // An invalid value is refused with its reason.
            string refusal = null;
            // The handler reads the refusal from the message box's private msgbox_text field and
            // closes the box, so the setter can return and throw.
            using (WhenShown(f => f.GetType().Name == "MessageBoxForm", f => { refusal = Field<string>(f, "msgbox_text"); f.Close(); }))
            {
                // The setter throws after the box has closed, and the text box keeps its old id.
                Assert.ThrowsAny<Exception>(() => TypeDescriptor.GetProperties(shown)["Id"].SetValue(shown, "bad id!"));
            }
            Assert.Equal("The id contains a character that is not allowed.", refusal);
            Assert.NotEqual("bad id!", textBox.Id);

            // The refused id must leave no undo step of its own, otherwise this undo would not
            // reach the text change.
            Field<ToolStripItem>(editor, "_mnuEditUndo").PerformClick();
            Assert.NotEqual("Your name", textBox.Text);
            Field<ToolStripItem>(editor, "_mnuEditRedo").PerformClick();
            Assert.Equal("Your name", textBox.Text);

            // Copy runs while the text box is still selected; pasting with the page selected then
            // adds a second text box to the page.
            Call(editor, "DoCopy");
            Select(editor, page);
            Call(editor, "DoPaste");
            Assert.Equal(2, page.Children.OfType<ITextBoxElement>().Count());
        }

        [Fact]
        public void VariableIsAddedToAPageAndItsLayoutFollowsItsNewId()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.VariableElement));
            IVariableElement variable = page.Children.OfType<IVariableElement>().Single();

            Select(editor, variable);
            object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
            // Setting Id through the grid must carry the new id to the site name of the variable's
            // layout element.
            TypeDescriptor.GetProperties(shown)["Id"].SetValue(shown, "Age");
            Assert.Equal("Age", ((IComponent)variable.CoreLayoutElement).Site.Name);
        }

        [Fact]
        public void AddedElementIsSelectedAndShownInTheProperties()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            // The shortcut key adds the element as the menu does; the new element must then be
            // both the selected node and the object the property grid shows.
            PressShortcut(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));

            INode textBox = page.Children.OfType<ITextBoxElement>().Single();
            Assert.Same(textBox, editor.GetType().GetProperty("SelectedNode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor));
            object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
            Assert.Equal(textBox.Id, TypeDescriptor.GetProperties(shown)["Id"].GetValue(shown));
        }

        [Fact]
        public void AddedElementIsUndoneAndRedoneFromTheTreesContextMenu()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            // Undo and Redo are looked up by name among the tree's context menu items, so this
            // checks that menu's own entries and not the main menu's.
            ToolStripItemCollection menu = Field<TreeView>(editor, "_tree").ContextMenuStrip.Items;
            menu["_mnuEditUndo"].PerformClick();
            Assert.Empty(page.Children.OfType<ITextBoxElement>());
            menu["_mnuEditRedo"].PerformClick();
            Assert.Single(page.Children.OfType<ITextBoxElement>());
        }

        [Fact]
        public void ClickedPageTakesTheElementsAddedAfterATextBox()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            TreeView tree = Field<TreeView>(editor, "_tree");
            // Tree node 0 is the questionnaire and its first child is the page; both clicks hit
            // the page node 2 pixels inside its left edge, at half its height.
            Rectangle bounds = tree.Nodes[0].Nodes[0].Bounds;
            MouseEventArgs rightClick = new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + bounds.Height / 2, 0);
            MouseEventArgs leftClick = new MouseEventArgs(MouseButtons.Left, 1, rightClick.X, rightClick.Y, 0);
            // Under Mono the first right click also selects the page in the native tree, on its mouse up.
            Call(tree, "OnMouseDown", rightClick);
            Call(tree, "OnMouseUp", rightClick);
            // With the page chosen by the right click, the text box goes into the page.
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            // The left click makes the page the target again, so the label lands at the page's end
            // and not after the text box.
            Call(tree, "OnMouseDown", leftClick);
            Call(tree, "OnMouseUp", leftClick);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.LabelElement));
            Assert.IsAssignableFrom<ILabelElement>(page.Children.Last());

            // Even a right click with only its mouse down must make the page the target: the check
            // box lands last on the page.
            Call(tree, "OnMouseDown", rightClick);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.CheckBoxElement));
            Assert.IsAssignableFrom<ICheckBoxElement>(page.Children.Last());
            // An element's key adds below the selected element, and does nothing on the questionnaire.
            PressShortcut(editor, typeof(Zenleza.OC.Design.Interview.Business.LabelElement));
            Assert.IsAssignableFrom<ILabelElement>(page.Children.Last());
            Select(editor, Questionnaire(editor));
            PressShortcut(editor, typeof(Zenleza.OC.Design.Interview.Business.LabelElement));
            Assert.Single(Questionnaire(editor).Children);
        }

        /// <summary>
        /// Presses the element type's shortcut key in the tree.
        /// </summary>
        private static void PressShortcut(InterviewTreeForm editor, Type type)
        {
            // The key is the Shortcut of the type's entry in the menu map, cast to Keys; First
            // takes the first entry of that type.
            Press(Field<Control>(editor, "_tree"), (Keys)Field<IDictionary<object, IInterviewNodeTypeSpecifier>>(editor, "_menuMap").Values.First(s => s.Type == type).Shortcut);
            Application.DoEvents();
        }

        [Fact]
        public void RadioButtonOptionAddedToAPageBringsItsRadioButtonElement()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            // Adding a lone option to a page must wrap it in a new radio button element, which
            // then holds options.
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.RadioButtonOption));

            IRadioButtonElement radio = page.Children.OfType<IRadioButtonElement>().Single();
            Assert.NotEmpty(((INode)radio).Children.OfType<IRadioButtonOption>());
        }

        [Fact]
        public void TextBoxConvertedToRadioButtonOptionBecomesARadioButtonElement()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            // Children[1] is the new text box, after the page's header.
            Select(editor, page.Children[1]);
            ClickConvertTo(editor, typeof(Zenleza.OC.Design.Interview.Business.RadioButtonOption));

            IRadioButtonElement radio = Assert.IsAssignableFrom<IRadioButtonElement>(page.Children[1]);
            // The converted element keeps the text box's id TextBox0, so the conversion puts the
            // new element in the same place under the same id.
            Assert.Equal("TextBox0", ((INode)radio).Id);
            Assert.NotEmpty(((INode)radio).Children.OfType<IRadioButtonOption>());
        }

        [Fact]
        public void TextBoxMenusConvertOnlyToElementTypesAndAddAGroupBelowIt()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            Select(editor, page.Children[1]);
            // SelectedTreenode is the tree node of the selection; its own context menu is the one
            // checked below.
            TreeNode node = (TreeNode)editor.GetType().GetProperty("SelectedTreenode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            IDictionary<object, IInterviewNodeTypeSpecifier> menuMap = Field<IDictionary<object, IInterviewNodeTypeSpecifier>>(editor, "_menuMap");

            // Each Convert to entry converts the element; the copy of Add Group threw on the text box.
            Assert.All(((ToolStripDropDownItem)node.ContextMenuStrip.Items["_mnuConvert"]).DropDownItems.OfType<ToolStripMenuItem>(), i => Assert.True(menuMap.ContainsKey(i), i.Text));
            // Add below's Group adds after the text box, not into it.
            ((ToolStripDropDownItem)node.ContextMenuStrip.Items["_mnuAddBelow"]).DropDownItems.OfType<ToolStripMenuItem>().First().PerformClick();
            Application.DoEvents();
            // Children[2] is the place right after the text box at Children[1], so the group is
            // the text box's next sibling.
            Assert.IsAssignableFrom<IGroup>(page.Children[2]);
        }

        [Fact]
        public void RadioButtonDropDownAndCheckBoxConvertedToTheirOwnTypeKeepTheirOptions()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            // Each type is added, the ids of its options noted, and the element converted to its
            // own type; the options must come back with the same ids in the same order.
            foreach (Type type in new[] { typeof(Zenleza.OC.Design.Interview.Business.RadioButtonElement), typeof(Zenleza.OC.Design.Interview.Business.DropDownElement), typeof(Zenleza.OC.Design.Interview.Business.CheckBoxElement) })
            {
                Select(editor, page);
                AddElement(editor, type);
                string[] options = page.Children.Last().Children.Select(o => o.Id).ToArray();
                Select(editor, page.Children.Last());
                ClickConvertTo(editor, type);

                Assert.Equal(options, page.Children.Last().Children.Select(o => o.Id));
            }
        }

        /// <summary>Clicks the type's item in the editor's Convert to menu.</summary>
        private static void ClickConvertTo(InterviewTreeForm editor, Type type)
        {
            IDictionary<object, IInterviewNodeTypeSpecifier> menuMap = Field<IDictionary<object, IInterviewNodeTypeSpecifier>>(editor, "_menuMap");
            ((ToolStripItem)menuMap.First(m => m.Value.Type == type && ((ToolStripItem)m.Key).OwnerItem != null && ((ToolStripItem)m.Key).OwnerItem.Name == "_mnuConvert").Key).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void NewRadioButtonsOptionsTakeARowEachInTheirOrderSaveAfterSave()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.RadioButtonElement));
            // The options of each layout row that holds any: an option's button and its text.
            Func<IPage, string[]> optionRows = p => System.Xml.Linq.XElement.Parse(p.Layout).Elements("tr")
                .Select(tr => string.Join(",", tr.Descendants("insert").Select(i => (string)i.Attribute("answer")).Where(a => a != null)))
                .Where(r => r.Length > 0).ToArray();
            // A new file name under the temp path; the file is deleted in finally even when an
            // assertion fails.
            string path = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            try
            {
                Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
                // After the first save the page layout has one row per option, in option order,
                // each row naming the option twice: once for its button and once for its text.
                Assert.Equal(new[] { "id1,id1", "id2,id2" }, optionRows(page));

                // The file is opened, shown in an editor and saved again; the second save must
                // keep the same two rows, neither adding nor reordering any.
                IQuestionnaire reopened = ResourceStore.GetQuestionnaire(path);
                new ShowInterviewEditorCommand(reopened).Execute();
                Assert.True(ResourceStore.Save(reopened, path, null));
                Assert.Equal(new[] { "id1,id1", "id2,id2" }, optionRows((IPage)reopened.Children[0]));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void NewRadioButtonsOptionTextsLieOnTheLayoutPage()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.RadioButtonElement));
            Select(editor, page);
            // Opening the layout editor for the page builds the layout controls that the loop
            // inspects.
            Call(editor, "mnuEditLayout_Click", null, EventArgs.Empty);
            // The page surface spans the page's columns, so the texts beside the options show on it.
            Control surface = (Control)page.CoreLayoutElement;
            foreach (IRadioButtonOption option in ((INode)page.Children.OfType<IRadioButtonElement>().Single()).Children)
            {
                // The text beside each option is its LabelExtenderLayoutElement, reached by
                // casting to the concrete RadioButtonOption type.
                Control text = (Control)((Zenleza.OC.Design.Interview.Business.RadioButtonOption)option).LabelExtenderLayoutElement;
                Assert.Same(surface, text.Parent);
                // The right edge must fall between 1 and the surface's client width, so each text
                // is visible on the page surface.
                Assert.InRange(text.Right, 1, surface.ClientSize.Width);
            }
        }

        [Fact]
        public void CheckBoxPastedIntoAGroupTakesARowBelowAnOptionAddedThere()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            // The helper leaves a header, a text box, a check box and a group on the page; the
            // group holds a radio button with one added option.
            IGroup group = AddCheckBoxAndAGroupWithAnAddedOption(editor, page);
            // The check box's row on the page is the added option's row in the group.
            Select(editor, page.Children.OfType<ICheckBoxElement>().Single());
            // Cut with the check box selected, then paste with the group selected, moves the check
            // box into the group.
            Call(editor, "DoCut");
            Select(editor, group);
            Call(editor, "DoPaste");
            string path = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            try
            {
                // After saving, every cell of the group's layout must hold at most one element.
                Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
                AssertOneElementACell(group);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Adds a text box and a check box to the page, then a group with a radio button whose added option
        /// stands on the check box's row.
        /// </summary>
        private static IGroup AddCheckBoxAndAGroupWithAnAddedOption(InterviewTreeForm editor, IPage page)
        {
            foreach (Type type in new[] { typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement), typeof(Zenleza.OC.Design.Interview.Business.CheckBoxElement) })
            {
                Select(editor, page);
                AddElement(editor, type);
            }
            Select(editor, page);
            Field<ToolStripItem>(editor, "_addGroupMenuItem").PerformClick();
            IGroup group = page.Children.OfType<IGroup>().Single();
            Select(editor, group);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.RadioButtonElement));
            // The group's Children[0] is the radio button just added; Add Option with it selected
            // adds one more option to it.
            Select(editor, ((INode)group).Children[0]);
            Field<ToolStripItem>(editor, "_addOptionMenuItem").PerformClick();
            return group;
        }

        private static void AssertOneElementACell(IGroup group)
        {
            // Each cell's inserts are reduced to name/answer pairs, and more than one distinct
            // pair in a cell means two elements share it; repeats of one pair count once. A
            // failing cell's XML is the message.
            Assert.All(System.Xml.Linq.XElement.Parse(group.Layout).Descendants("td"), td => Assert.True(
                td.Elements("insert").Select(i => (string)i.Attribute("name") + "/" + (string)i.Attribute("answer")).Distinct().Count() <= 1, td.ToString()));
        }

        [Fact]
        public void CheckBoxDraggedIntoAGroupTakesARowBelowAnOptionAddedThereAndUndoes()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            IGroup group = AddCheckBoxAndAGroupWithAnAddedOption(editor, page);
            INode checkBox = page.Children.OfType<ICheckBoxElement>().Single();
            Select(editor, checkBox);
            string path = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            // The questionnaire is saved once before the drag, so the page layout recorded next is
            // the one that the undo must restore.
            Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
            string pageLayout = page.Layout;
            // The tree's drag of the check box, dropped on the group's node.
            TreeView tree = Field<TreeView>(editor, "_tree");
            // The group's tree node is found among the page node's children by the questionnaire
            // node it wraps.
            TreeNode groupNode = tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => ((Zenleza.OC.Design.Interview.Presentation.InterviewTreeNode)n).Node == group);
            // The dragged data carries the check box through an InterviewItemCacheMapper marked as
            // a copy, while the drop's effect is Move.
            InterviewItemCacheMapper mapper = new InterviewItemCacheMapper();
            mapper.StoreData(new NodeCollection(new[] { checkBox }), CopyCutOperation.Copy);
            // DragEventArgs takes screen coordinates, so the point inside the group's node is
            // converted from tree coordinates.
            Point at = tree.PointToScreen(new Point(groupNode.Bounds.X + 2, groupNode.Bounds.Y + groupNode.Bounds.Height / 2));
            // _dragSource is set to the page, the node the check box is dragged from, before the
            // drop is handled.
            editor.GetType().GetField("_dragSource", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, page);
            Call(editor, "HandleDragDrop", new DragEventArgs(new DataObject(mapper), 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.Move), true);
            Assert.Same(group, checkBox.Parent);
            Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
            AssertOneElementACell(group);
            // A single undo must take the whole move back: the check box returns to the page, and
            // after saving the page layout equals the one recorded before the drag.
            Field<ToolStripItem>(editor, "_mnuEditUndo").PerformClick();
            Assert.Same(page, checkBox.Parent);
            Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
            File.Delete(path);
            Assert.Equal(pageLayout, page.Layout);
        }

        [Fact]
        public void FileElementShowsItsPropertiesAndMenuAndIsCutPastedAndUndone()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.FileElement));
            IFileElement file = page.Children.OfType<IFileElement>().Single();

            Select(editor, file);
            object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
            // A file element shows AcceptedFileTypes in the grid, and the upload event text set
            // there must reach the node.
            Assert.NotNull(TypeDescriptor.GetProperties(shown)["AcceptedFileTypes"]);
            TypeDescriptor.GetProperties(shown)["Events_UploadComplete"].SetValue(shown, "uploaded()");
            Assert.Equal("uploaded()", file.Events_UploadComplete);
            // While the file element is selected, the tree's context menu must be the editor's
            // element context menu.
            Assert.Same(Field<ContextMenuStrip>(editor, "_elementContextMenu"), Field<TreeView>(editor, "_tree").ContextMenuStrip);

            // Cut takes the element off the page; the paste then puts a copy there that keeps the
            // event text.
            Call(editor, "DoCut");
            Assert.Empty(page.Children.OfType<IFileElement>());
            Select(editor, page);
            Call(editor, "DoPaste");
            Assert.Equal("uploaded()", page.Children.OfType<IFileElement>().Single().Events_UploadComplete);
            // The first undo takes back the paste and the second takes back the cut, which returns
            // the original element object and not a copy.
            Field<ToolStripItem>(editor, "_mnuEditUndo").PerformClick();
            Field<ToolStripItem>(editor, "_mnuEditUndo").PerformClick();
            Assert.Same(file, page.Children.OfType<IFileElement>().Single());

            string path = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            try
            {
                // The event text must also survive a save and a reopen.
                Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
                INode reopened = (INode)ResourceStore.GetQuestionnaire(path);
                Assert.Equal("uploaded()", reopened.Preorder.OfType<IFileElement>().Single().Events_UploadComplete);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void QuestionnaireSavedToAFileOpensAgainThroughOpenAndTheRecentList()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IQuestionnaire questionnaire = Questionnaire(editor);
            // The text is changed so that both copies opened later can be told apart from a new
            // questionnaire.
            questionnaire.Text = "Saved survey";
            string file = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // The save dialog's handler chooses file storage and registers the file dialog's
                // answer before accepting, because the file dialog opens from the accept.
                WhenShown(f => f is SaveResourceDialog, d =>
                    {
                        ((SaveResourceDialog)d).ResourceLocationType = ResourceLocationType.File;
                        WhenFileDialogShown(file);
                        ((IButtonControl)d.AcceptButton).PerformClick();
                    });
                ToolStripItem saveAs = Field<ToolStripItem>(editor, "_mnuSaveAs");
                saveAs.PerformClick();
                // The save runs on a background worker, which turns Save As off until it is done.
                for (int i = 0; i < 200 && !(File.Exists(file) && saveAs.Enabled); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(25);
                }
                Assert.True(File.Exists(file));

                string assembly = PlugIn.GetType().Assembly.GetName().Name;
                // The first recent item for the plug-in's assembly must be the path just saved.
                Assert.Equal(file, RecentInfoContainer.GetRecentInfoItems(assembly).First().Location);

                // The open selector's handler queues the file dialog's answer, then clicks the
                // Open from file button.
                WhenShown(f => f is InterviewSelector, d =>
                    {
                        WhenFileDialogShown(file);
                        ((Button)d.Controls.Find("_btnOpenFromFile", true).Single()).PerformClick();
                    });
                _host.Application.GetMenuItem("mnuOpenInterview", PlugIn).PerformClick();
                Application.DoEvents();
                // The editor opened by File > Open is the last MDI child.
                IQuestionnaire opened = Questionnaire(_host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last());

                // File > Open keeps the file's address (file:///...) on the recent list.
                RecentInfoItem recent = RecentInfoContainer.GetRecentInfoItems(assembly).First();
                Assert.Equal(new Uri(file).AbsoluteUri, recent.Location);
                // Any message box shown while the recent item opens is taken as a failure to find
                // the file; its caption is kept and the box closed.
                string missing = null;
                using (WhenShown(f => f.GetType().Name == "MessageBoxForm", f => { missing = f.Text; f.Close(); }))
                {
                    ((IEditorPlugin)PlugIn).CreateOpenRecentCommand(recent).Execute();
                }
                Application.DoEvents();
                Assert.Null(missing);
                IQuestionnaire reopened = Questionnaire(_host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last());

                // Both loads must be new objects carrying the saved title and the first page's
                // first child id, with no message mentioning name=attributes.
                foreach (IQuestionnaire loaded in new[] { reopened, opened })
                {
                    Assert.NotSame(questionnaire, loaded);
                    Assert.Equal("Saved survey", loaded.Text);
                    Assert.Equal(questionnaire.Children[0].Children[0].Id, loaded.Children[0].Children[0].Id);
                    Assert.DoesNotContain(loaded.GetMessages(), m => m.Text.Contains("name=attributes"));
                }
                // Opening from the recent list makes its own questionnaire and does not reuse the
                // one from File > Open.
                Assert.NotSame(reopened, opened);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SaveAsShowsItsDialogsOnTheEditorsThread()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            string file = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".xml");
            // Mono's WinForms has one X connection for all threads: a dialog shown from the save's
            // worker races the editor's thread on it. The watches run on the editor's thread.
            var shownOffThread = new List<bool>();
            try
            {
                // The save dialog's handler records whether it runs off the editor's thread. It
                // then registers a handler for the file dialog, found by its nested type name,
                // which records the same and gives the file.
                WhenShown(f => f is SaveResourceDialog, d =>
                    {
                        shownOffThread.Add(d.InvokeRequired);
                        ((SaveResourceDialog)d).ResourceLocationType = ResourceLocationType.File;
                        WhenShown(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", f =>
                            {
                                shownOffThread.Add(f.InvokeRequired);
                                WhenFileDialogShown(file);
                            });
                        ((IButtonControl)d.AcceptButton).PerformClick();
                    });
                Field<ToolStripItem>(editor, "_mnuSaveAs").PerformClick();
                // Until waits for the file; both recorded entries must be false, one per dialog.
                Until(() => File.Exists(file));
                Assert.Equal(new[] { false, false }, shownOffThread);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void QuestionnaireOpenedFromTheFileItWasSavedToIsSavedBackToThatFile()
        {
            // The folder named with an underscore before the file name must not be created by the
            // save; the test fails if it appears instead of the file being rewritten.
            string file = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            string folder = Path.Combine(Path.GetTempPath(), "_" + Path.GetFileName(file));
            try
            {
                InterviewTreeForm editor = SavedAndOpenedByFileOpen(file);
                Questionnaire(editor).Text = "Saved again";

                Field<ToolStripItem>(editor, "_mnuSave").PerformClick();
                // Waits until the file holds the new title or the folder exists, whichever comes
                // first, then requires that no folder was made.
                Until(() => File.ReadAllText(file).Contains("Saved again") || Directory.Exists(folder));
                Assert.False(Directory.Exists(folder));
            }
            finally
            {
                File.Delete(file);
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// A new questionnaire saved to the file as Save As to a file saves it, then opened from that file by File > Open.
        /// </summary>
        private InterviewTreeForm SavedAndOpenedByFileOpen(string file)
        {
            // A new editor's questionnaire is saved straight through ResourceStore, then opened
            // with the Open dialog's Open from file button.
            Assert.True(ResourceStore.Save(Questionnaire(NewQuestionnaire()), file, null));
            WhenShown(f => f is InterviewSelector, d =>
                {
                    WhenFileDialogShown(file);
                    ((Button)d.Controls.Find("_btnOpenFromFile", true).Single()).PerformClick();
                });
            _host.Application.GetMenuItem("mnuOpenInterview", PlugIn).PerformClick();
            Application.DoEvents();
            return _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
        }

        [Fact]
        public void PageOfAQuestionnaireOpenedFromAFileIsRenamedInTheTreeByItsTitle()
        {
            string file = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            try
            {
                InterviewTreeForm editor = SavedAndOpenedByFileOpen(file);
                Select(editor, Questionnaire(editor).Children[0]);
                object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
                TypeDescriptor.GetProperties(shown)["Text"].SetValue(shown, "Contact");
                // The page's tree node must show the new title as soon as it is set through the
                // grid.
                Assert.Equal("Contact", Field<TreeView>(editor, "_tree").Nodes[0].Nodes[0].Text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TaskListShowsTheQuestionnairesMessages()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            // The task list window is opened first, then the editor's update fills it with one
            // task per message of the questionnaire.
            ShowTaskListCommand.Instance.Execute();
            Call(editor, "DoUpdateTaskList");
            Assert.Equal(Questionnaire(editor).GetMessages().Count, ShowTaskListCommand.Instance.TaskList.Tasks.Count);
        }

        [Fact]
        public void LayoutAndScriptEditorsOpenForAPage()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);

            // The layout editor made for the page is cached by node in _layoutEditorCache and
            // placed in the shared layout window.
            Call(editor, "mnuEditLayout_Click", null, EventArgs.Empty);
            Control layout = Assert.IsType<GraphicalLayoutEditor>(Field<Dictionary<INode, Control>>(editor, "_layoutEditorCache")[page]);
            Assert.True(ShowLayoutEditorCommand.Instance.Window.ContainsControl(layout));
            // The header shows its text there, and selected there it shows its node's properties.
            Control header = (Control)((Zenleza.OC.Design.Interview.Interface.Layout.ILayoutable)page.Children[0]).CoreLayoutElement;
            Assert.Equal(page.Children[0].Text, header.Text);
            ((Zenleza.OC.Design.Common.Controls.PropertyViewer.IPropertyGridService)Field<System.ComponentModel.Design.IServiceContainer>(editor, "_serviceContainer")
                .GetService(typeof(Zenleza.OC.Design.Common.Controls.PropertyViewer.IPropertyGridService))).SetDisplayedObjects(new[] { header }, null);
            // Handing the header's layout control to the editor's property grid service makes the
            // grid show the header node, whose id is compared.
            object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
            Assert.Equal(page.Children[0].Id, TypeDescriptor.GetProperties(shown)["Id"].GetValue(shown));

            // The script editor is cached per page in _scriptEditors and placed in the shared
            // script window.
            Call(editor, "mnuEditScript_Click", null, EventArgs.Empty);
            Control script = Field<IDictionary<IPage, Control>>(editor, "_scriptEditors")[page];
            Assert.True(ShowScriptEditorCommand.Instance.Window.ContainsControl(script));
            // The script typed is stored when the page flushes before it is saved.
            Field<TextBox>(script, "_scriptText").Text = "var ok = true;";
            page.OnFlushCache();
            Assert.Equal("var ok = true;", page.Script);

            // A questionnaire with a free-layout page opens with the text layout editor, whose
            // source goes back to the page's BuildTable when it is checked on save.
            page.IsFreeLayout = true;
            // A second editor opens the same questionnaire now that its page is in free layout, so
            // this editor's layout editor is the text one.
            new ShowInterviewEditorCommand(Questionnaire(editor)).Execute();
            InterviewTreeForm free = _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
            Assert.NotSame(editor, free);
            Select(free, page);
            Call(free, "mnuEditLayout_Click", null, EventArgs.Empty);
            TextLayoutControl text = Assert.IsType<TextLayoutControl>(Field<Dictionary<INode, Control>>(free, "_layoutEditorCache")[page]);
            Assert.True(ShowLayoutEditorCommand.Instance.Window.ContainsControl(text));
            // Several top-level elements, as the editor's own check allows.
            Field<RichTextBox>(text, "BuildTableText").Text = "<table><tr/></table><p/>";
            // Any message box the check shows is recorded and closed; none is expected.
            string refused = null;
            using (WhenShown(f => f.GetType().Name == "MessageBoxForm", f => { refused = Field<string>(f, "msgbox_text"); f.Close(); }))
            {
                Call(free, "CheckValidateXml");
            }
            Assert.Null(refused);
            // The checked text goes back to BuildTable unchanged.
            Assert.Equal("<table><tr/></table><p/>", page.BuildTable);
        }

        [Fact]
        public void LayoutWindowOpensAgainAfterItClosedAndClosesWithItsEditor()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            Call(editor, "mnuEditLayout_Click", null, EventArgs.Empty);
            Call(editor, "mnuEditScript_Click", null, EventArgs.Empty);
            // Closing both shared windows must not dispose the cached editors, which the next
            // openings use again.
            ShowLayoutEditorCommand.Instance.Window.Close();
            ShowScriptEditorCommand.Instance.Window.Close();
            Application.DoEvents();

            Call(editor, "mnuEditLayout_Click", null, EventArgs.Empty);
            Call(editor, "mnuEditScript_Click", null, EventArgs.Empty);
            Control layout = Field<Dictionary<INode, Control>>(editor, "_layoutEditorCache")[page];
            Assert.False(layout.IsDisposed);
            Assert.True(ShowLayoutEditorCommand.Instance.Window.ContainsControl(layout));

            // Closing the editor disposes it and must take its layout editor out of the shared
            // layout window.
            editor.Close();
            Application.DoEvents();
            Assert.True(editor.IsDisposed);
            Assert.False(ShowLayoutEditorCommand.Instance.Window.ContainsControl(layout));
        }

        [Fact]
        public void FreeLayoutPageConvertsToTheCurrentLayoutFromItsContextMenu()
        {
            IQuestionnaire questionnaire = Questionnaire(NewQuestionnaire());
            IPage page = (IPage)questionnaire.Children[0];
            page.IsFreeLayout = true;
            // The page is switched to free layout before a new editor opens the questionnaire, so
            // the new editor offers Convert Page on it.
            new ShowInterviewEditorCommand(questionnaire).Execute();
            InterviewTreeForm editor = _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
            Select(editor, page);

            TreeView tree = Field<TreeView>(editor, "_tree");
            TreeNode node = (TreeNode)editor.GetType().GetProperty("SelectedTreenode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            ToolStripItem convert = node.ContextMenuStrip.Items["_mnuConvertPage"];
            // The item must be both shown and enabled, since a hidden item can still be enabled.
            Assert.True(convert.Available && convert.Enabled);
            convert.PerformClick();
            Assert.False(page.IsFreeLayout);

            // The editor's menu bar sits above the tree, not over its first rows.
            Assert.True(tree.Top >= Field<MenuStrip>(editor, "_ocmsMainMenu").Bottom || !Field<MenuStrip>(editor, "_ocmsMainMenu").Visible);
        }

        [Fact]
        public void ElementsOfAPageKeptInFreeLayoutAreRemovedAndConverted()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = (IPage)Questionnaire(editor).Children[0];
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            string path = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            try
            {
                Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
                // Saved by an editor of version 2, opened, and kept in free layout.
                string version = "\"ocmsversion\" value=\"" + Questionnaire(editor).SavedVersion + "\"";
                File.WriteAllText(path, File.ReadAllText(path).Replace(version, "\"ocmsversion\" value=\"2.0\""));
                // The No answer to the prompt shown on opening keeps the page in free layout; the
                // next test answers Yes.
                using (WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Controls.OfType<Button>().Single(b => b.Text == "No").PerformClick()))
                {
                    new ShowInterviewEditorCommand(ResourceStore.GetQuestionnaire(path)).Execute();
                }
                InterviewTreeForm free = _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
                INode freePage = Questionnaire(free).Children[0];
                Assert.True(((IPage)freePage).IsFreeLayout);

                // The page holds Header0, TextBox0 and TextBox1. Removing Children[1] takes
                // TextBox0 away, so TextBox1 moves into that place and is converted under its own
                // id.
                Select(free, freePage.Children[1]);
                Call(free, "DoRemove");
                Select(free, freePage.Children[1]);
                Call(free, "DoConvert", typeof(Zenleza.OC.Design.Interview.Business.TextAreaElement));
                Assert.Equal(new[] { "Header0", "TextBox1" }, freePage.Children.Select(n => n.Id));
                Assert.IsAssignableFrom<ITextAreaElement>(freePage.Children[1]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FreeLayoutPageOfAConvertedQuestionnaireKeepsItsTypedLayout()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            ((IPage)Questionnaire(editor).Children[0]).IsFreeLayout = true;
            string path = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".ocq");
            try
            {
                Assert.True(ResourceStore.Save(Questionnaire(editor), path, null));
                // Saved by an editor of version 2, opened, and converted.
                string version = "\"ocmsversion\" value=\"" + Questionnaire(editor).SavedVersion + "\"";
                File.WriteAllText(path, File.ReadAllText(path).Replace(version, "\"ocmsversion\" value=\"2.0\""));
                using (WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick()))
                {
                    new ShowInterviewEditorCommand(ResourceStore.GetQuestionnaire(path)).Execute();
                }
                InterviewTreeForm converted = _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
                IPage page = (IPage)Questionnaire(converted).Children[0];
                // The converted editor already holds a layout editor for the page in its cache,
                // though no layout menu was clicked.
                Control layout = Field<Dictionary<INode, Control>>(converted, "_layoutEditorCache")[page];
                Field<RichTextBox>(layout, "BuildTableText").Text = "<tr><td>typed</td></tr>";

                // The save takes the page's layout from its text editor.
                Call(converted, "CheckValidateXml");
                Assert.Equal("<tr><td>typed</td></tr>", page.BuildTable);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void StyleWithBadlyFormedMetadataIsStillListed()
        {
            // The description comment is not closed the usual way, yet both OC_ classes must still
            // be listed, under their names without the OC_ prefix.
            Assert.True(StylesFacade.Instance.ImportStylesFromCSS("bad.css", "/** <description>Title **/ .OC_title { color: red; }\n.OC_note { }\n"));
            Assert.Equal(new[] { "note", "title" }, StylesFacade.Instance.Styles.Cast<Style>().Select(s => s.Name).OrderBy(s => s));
        }

        [Fact]
        public void StylesToolbarListsTheClassesOfTheStyleSheet()
        {
            string css = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".css");
            // Only OC_ classes count: .plain is left out, and p.OC_note is listed as note despite
            // its element prefix.
            File.WriteAllText(css, "/* site */\n.OC_title { color: red; }\n/** Small print **/ p.OC_note { font-size: 8pt; }\n.plain { }\n");
            try
            {
                ComboBox combo = Field<ComboBox>(ToolbarsFacade.Instance.StylesToolbar, "_styleCombo");
                combo.Text = css;
                Call(ToolbarsFacade.Instance.StylesToolbar, "LoadStylesheet", css);
                Assert.Equal(new[] { "note", "title" }, StylesFacade.Instance.Styles.Cast<Style>().Select(s => s.Name).OrderBy(s => s));

                // The style sheet that ships beside the program offers its classes too.
                combo.Text = SettingsFacade.Instance.DefaultStyleSheet;
                Call(ToolbarsFacade.Instance.StylesToolbar, "LoadStylesheet", combo.Text);
                Assert.Contains("Header", StylesFacade.Instance.Styles.Cast<Style>().Select(s => s.Name));
            }
            finally
            {
                File.Delete(css);
            }
        }

        [Fact]
        public void HelpLinkOpensItsWebAddressInTheBrowser()
        {
            // A script set as BROWSER writes the address it is given to the file named opened; the
            // old BROWSER value is restored and the folder deleted in finally.
            string folder = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N"));
            string browser = Path.Combine(folder, "browser");
            string opened = Path.Combine(folder, "opened");
            Directory.CreateDirectory(folder);
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            string oldBrowser = Environment.GetEnvironmentVariable("BROWSER");
            Environment.SetEnvironmentVariable("BROWSER", browser);
            try
            {
                _host.Application.GetMenuItem("mnuFaqLink", PlugIn).PerformClick();
                // Polls up to 200 times at 25 ms, about five seconds, for the script to write its
                // file.
                for (int i = 0; i < 200 && !File.Exists(opened); i++)
                {
                    System.Threading.Thread.Sleep(25);
                }
                Assert.Equal(SettingsFacade.Instance.FaqLink, File.ReadAllText(opened).Trim());
                Assert.StartsWith("http://", SettingsFacade.Instance.FaqLink);
            }
            finally
            {
                Environment.SetEnvironmentVariable("BROWSER", oldBrowser);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void NotesWindowKeepsTheNotesOfEachOpenQuestionnaire()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            // The notes window holds one notes control per open editor; the control whose
            // SourceForm is this editor is used.
            _host.Application.GetMenuItem("mnuShowNotes").PerformClick();
            Application.DoEvents();
            MultipleWindowPlaceHolderForm window = Application.OpenForms.OfType<NotesEditorForm>().Single();
            try
            {
                NotesEditorControl notes = window.HostedControls.OfType<NotesEditorControl>().Single(c => c.SourceForm == editor);
                Field<TextBox>(notes, "notesTextBox").Text = "Ask *twice*";
                // Typing into the notes box writes straight into the questionnaire's Notes
                // metadata, and the control's text then ends with a space and an asterisk.
                Assert.Equal("Ask *twice*", Questionnaire(editor).MetaData["Notes"]);
                Assert.EndsWith(" *", notes.Text);
            }
            finally
            {
                window.Close();
            }
        }

        [Fact]
        public void OptionsPageSavesTheEditorSettings()
        {
            // Persist on the configuration page writes the current settings; with UndoLevels set
            // to 7 it must report no errors, and the settings file must then contain 7.
            Control page = ((IConfigurablePlugin)PlugIn).GetConfigurationEditor();
            SettingsFacade.Instance.UndoLevels = 7;
            Assert.Empty(((Zenleza.OC.Design.Common.LegacyFramework.IPersistableControl)page).Persist().ErrorMessages);
            Assert.Contains("7", File.ReadAllText(Zenleza.OC.OCMS.Plugins.LocationStaticClass.CombinePathForSetting("InterviewEditorConfig.xml")));
        }
    }
}
