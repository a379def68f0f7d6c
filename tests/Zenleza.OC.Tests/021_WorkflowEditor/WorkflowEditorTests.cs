/*
 * Drives the workflow editor plug-in inside the shared host application, as a user would.
 * NewProject ticks the option in Tools > Options, clicks the plug-in's New item and takes the
 * newest MDI child. The helpers select tree nodes, open context menus and menus, and raise key,
 * mouse, drag and label-edit events, several of them by calling protected On methods through
 * reflection. Tests then check the editor's private fields and the core Project model. The root's
 * children Roles, Purposes and Content sit at fixed indexes. Dialogs are answered by WhenShown
 * handlers registered before the action that opens them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.WorkflowEditor;
using Zenleza.OC.OCMS.WorkflowEditor.Acl;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.WorkflowEditor.Dialogs;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;
using Zenleza.OC.Tests.Host;
using static Zenleza.OC.Tests.Host.HostDriver;
using Editor = Zenleza.OC.OCMS.WorkflowEditor.Editors.WorkflowEditor;

namespace Zenleza.OC.Tests.WorkflowEditor
{
    /// <summary>
    /// The workflow editor as the designer loads it: its option is turned on in the host's Options
    /// dialog, File > New > Project opens the tree editor, and each job runs through the editor's
    /// menus, context menus, tool bar and property panels.
    /// </summary>
    [Collection("Host")]
    public partial class WorkflowEditorTests
    {
        /// <summary>
        /// The Host collection fixture, shared with every test class in that collection. The host
        /// application and its settings outlive each test.
        /// </summary>
        private readonly HostFixture _host;

        public WorkflowEditorTests(HostFixture host)
        {
            _host = host;
            // xUnit builds the class once per test, so the main form is shown before every test.
            // Editors open as its MDI children and are found through MdiChildren.
            _host.Application.GetMainForm().Show();
        }

        #region Driving the editor

        private ToolStripItem PlugInMenuItem(string name)
        {
            // The item is looked up among the menu items that belong to the WorkflowEditor
            // plug-in.
            return _host.Application.GetMenuItem(name, PlugInFacade.Instance.GetPlugIn("WorkflowEditor"));
        }

        /// <summary>
        /// Ticks the option on the plug-in's page of Tools > Options and confirms the dialog.
        /// </summary>
        private static void SetAdvancedWorkflow(bool enabled)
        {
            // A new Options dialog is made for each call and disposed at the end of the using
            // block. Show creates its controls so they can be found and the tab selected.
            using (OCMS.Plugins.Dialogs.Options options = new OCMS.Plugins.Dialogs.Options())
            {
                options.Show();
                // Find with searchAllChildren true searches nested containers. Single fails if the
                // checkbox is missing or its name appears twice.
                CheckBox enable = options.Controls.Find("chkEnableAdvancedEditor", true).OfType<CheckBox>().Single();
                // The plug-in's options page is a form placed inside a TabPage. So the checkbox's
                // form's parent is the tab that has to be selected.
                TabPage page = (TabPage)enable.FindForm().Parent;
                ((TabControl)page.Parent).SelectedTab = page;
                Application.DoEvents();
                enable.Checked = enabled;
                ((IButtonControl)options.AcceptButton).PerformClick();
            }
        }

        /// <summary>
        /// Turns the option on every time, because another test may have turned it off. The options
        /// test shows that the New item is not available without it.
        /// </summary>
        private Editor NewProject()
        {
            SetAdvancedWorkflow(true);
            PlugInMenuItem("newAdvanceWorkflow").PerformClick();
            Application.DoEvents();
            // The newest editor is the last MDI child of the main form.
            Editor editor = _host.Application.GetMainForm().MdiChildren.OfType<Editor>().Last();
            // The tree gets focus because the Edit menu disables its items when it opens with
            // focus elsewhere, as ContextMenusOfferWhatTheClickedItemTakes shows.
            Tree(editor).Focus();
            return editor;
        }

        private static TreeView Tree(Editor editor)
        {
            return Field<TreeView>(editor, "tvProject");
        }

        private static TreeNode Roles(Editor editor)
        {
            // Roles, Purposes and Content are the root's children 0, 1 and 2. The new-project test
            // checks that there are exactly three.
            return Tree(editor).Nodes[0].Nodes[0];
        }

        private static TreeNode Purposes(Editor editor)
        {
            return Tree(editor).Nodes[0].Nodes[1];
        }

        private static TreeNode Content(Editor editor)
        {
            return Tree(editor).Nodes[0].Nodes[2];
        }

        /// <summary>
        /// Selects the node and opens its context menu as a right click does.
        /// </summary>
        private static ContextMenuStrip Opened(Editor editor, TreeNode node)
        {
            TreeView tree = Tree(editor);
            tree.SelectedNode = node;
            tree.Focus();
            // OnOpening is protected, so it is called through reflection with a new
            // CancelEventArgs. This raises the strip's Opening event for the selected node without
            // showing the menu, and tests then read the items' Enabled state.
            typeof(ContextMenuStrip).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree.ContextMenuStrip, new object[] { new System.ComponentModel.CancelEventArgs() });
            return tree.ContextMenuStrip;
        }

        /// <summary>
        /// Selects the node and clicks the item of its context menu.
        /// </summary>
        private static void Click(Editor editor, TreeNode node, string item)
        {
            // Items are looked up by their Name. An unknown name gives null and fails on
            // PerformClick.
            Opened(editor, node).Items[item].PerformClick();
            // Pumps pending messages so work the click posted, such as selecting the new node, is
            // done before the caller reads the tree.
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the menu that holds the editor's item and clicks the item.
        /// </summary>
        private static void ClickMenu(Editor editor, string item)
        {
            // The item is a private field of the editor. Its OwnerItem is the top-level menu whose
            // drop-down is opened around the click.
            ToolStripItem menuItem = Field<ToolStripItem>(editor, item);
            Tree(editor).Focus();
            ((ToolStripMenuItem)menuItem.OwnerItem).ShowDropDown();
            // The click comes between opening and hiding the owner's drop-down, as when a user
            // opens the menu and picks the item. The tree is focused first for the reason given in
            // NewProject.
            menuItem.PerformClick();
            ((ToolStripMenuItem)menuItem.OwnerItem).HideDropDown();
            Application.DoEvents();
        }

        private static Project Project(Editor editor)
        {
            return Field<Project>(editor, "_workflow");
        }

        private static TreeNode Selected(Editor editor)
        {
            return Tree(editor).SelectedNode;
        }

        private static Control Panel(Editor editor)
        {
            // Single requires the panel to hold exactly one control, the selected item's editor.
            // SwitchingNodesTakesThePreviousEditorsOutOfThePanel checks that switching leaves
            // nothing else behind.
            return Field<Panel>(editor, "pnlEditor").Controls.Cast<Control>().Single();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // searchAllChildren true lets a name be found anywhere below the parent. Single fails
            // if the name is missing or appears twice.
            return parent.Controls.Find(name, true).OfType<T>().Single();
        }

        /// <summary>
        /// Shows the tab of the property panel that holds the control and returns the control.
        /// </summary>
        private static T OnTab<T>(Editor editor, string name) where T : Control
        {
            T control = Find<T>(Panel(editor), name);
            // The control is expected to sit directly on a TabPage of a TabControl; selecting that
            // page makes the tab visible before the caller uses the control.
            TabPage page = (TabPage)control.Parent;
            ((TabControl)page.Parent).SelectedTab = page;
            Application.DoEvents();
            return control;
        }

        private static Phase AddPhase(Editor editor)
        {
            // Adding a phase selects its new node, so the new phase is read from SelectedNode.
            Click(editor, Content(editor), "ctxWorkFlowAddPhase");
            return (Phase)((IItemBaseTreeNode)Tree(editor).SelectedNode).Item;
        }

        private static OC.Core.Action AddAction(Editor editor)
        {
            // Each add selects the node it created, so each later click works on the item just
            // made: phase, then set, then activity, then action.
            AddPhase(editor);
            Click(editor, Selected(editor), "ctxPhaseAddActivitySet");
            Click(editor, Selected(editor), "ctxActivitySetAddActivity");
            Click(editor, Selected(editor), "ctxActivityAddAction");
            return (OC.Core.Action)((IItemBaseTreeNode)Selected(editor)).Item;
        }

        #endregion

        [Fact]
        public void OptionsPageShowsAndHidesTheFileItemsAndSavesTheSetting()
        {
            // With the option off, the New item is expected to be unavailable. Turning it on makes
            // both New and Open available.
            SetAdvancedWorkflow(false);
            Assert.False(PlugInMenuItem("newAdvanceWorkflow").Available);

            SetAdvancedWorkflow(true);
            Assert.True(PlugInMenuItem("newAdvanceWorkflow").Available);
            Assert.True(PlugInMenuItem("openAdvanceWorkflow").Available);
            // The setting is written to WorkflowEditorSettings.xml in the settings folder. The
            // test checks for the element holding true.
            string saved = File.ReadAllText(LocationStaticClass.CombinePathForSetting("WorkflowEditorSettings.xml"));
            Assert.Contains("<EnableAdvancedWorkflow>true</EnableAdvancedWorkflow>", saved);
        }

        [Fact]
        public void NewProjectOpensTheTreeEditorWithItsPropertyPanel()
        {
            Editor editor = NewProject();

            // A new project's root has exactly three children: Roles, Purposes and Content.
            Assert.Equal(3, Tree(editor).Nodes[0].Nodes.Count);
            // The root is selected when a project opens, so the panel holds the project's editor.
            Assert.IsType<ProjectEditor>(Panel(editor));
        }

        [Fact]
        public void ContextMenusAddAndRemoveEachKindOfItem()
        {
            Editor editor = NewProject();
            Project project = Project(editor);

            Phase phase = AddPhase(editor);
            TreeNode phaseNode = Selected(editor);
            Click(editor, phaseNode, "ctxPhaseAddActivitySet");
            TreeNode setNode = Selected(editor);
            Click(editor, setNode, "ctxActivitySetAddActivity");
            TreeNode activityNode = Selected(editor);
            Click(editor, activityNode, "ctxActivityAddAction");
            Assert.IsType<OC.Core.Action>(((IItemBaseTreeNode)Selected(editor)).Item);
            Activity activity = (Activity)((IItemBaseTreeNode)activityNode).Item;
            // The activity has one child after the add, and the action remove below must bring
            // that back to zero.
            Assert.Equal(1, activity.Children.Count);

            Click(editor, Selected(editor), "ctxActionRemove");
            Assert.Equal(0, activity.Children.Count);
            Click(editor, activityNode, "ctxActivityRemove");
            Click(editor, setNode, "ctxActivitySetRemove");
            Assert.Equal(0, phase.Children.Count);
            // Removing the last phase must empty the model and the Content node, so the tree
            // follows the model.
            Click(editor, phaseNode, "ctxPhaseRemovePhase");
            Assert.Equal(0, project.Children.Count);
            Assert.Equal(0, Content(editor).Nodes.Count);

            // A new project already has roles, so the count is taken first and compared as before
            // plus one.
            int roles = project.Roles.Count;
            Click(editor, Roles(editor), "ctxRolesAddRole");
            Assert.Equal(roles + 1, project.Roles.Count);
            // LastNode is the role just added; removing it must bring the count back to where it
            // started.
            Click(editor, Roles(editor).LastNode, "ctxRoleRemove");
            Assert.Equal(roles, project.Roles.Count);

            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            // A new project has no purposes, so the first add gives exactly one.
            Assert.Equal(1, project.ProjectPurposes.Count);
            Click(editor, Purposes(editor).Nodes[0], "ctxPurposeRemove");
            Assert.Equal(0, project.ProjectPurposes.Count);
        }

        [Fact]
        public void PropertyPanelRenamesTheSelectedItem()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            TextBox name = Find<TextBox>(Panel(editor), "txtName");

            // The typed name is expected on the phase only after focus leaves the box and pending
            // messages are handled. The tree is focused for that reason.
            name.Focus();
            name.Text = "Review";
            Tree(editor).Focus();
            Application.DoEvents();

            Assert.Equal("Review", phase.Name);
        }

        [Fact]
        public void ActionPanelShowsAllItsFieldsAndKeepsATypedUrl()
        {
            Editor editor = NewProject();
            OC.Core.Action action = AddAction(editor);
            Button editRule = Find<Button>(Panel(editor), "_editPurposeRuleButton");
            // The purpose-rule button must lie fully inside its parent's client area, so it is not
            // cut off.
            Assert.True(editRule.Bottom <= editRule.Parent.ClientSize.Height);

            TextBox url = Find<TextBox>(Panel(editor), "txtUrl");
            url.Text = "http://127.0.0.1/form";
            // OnKeyUp is protected, so a released Return key is raised through reflection. The
            // test expects that key to commit the URL.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(url, new object[] { new KeyEventArgs(Keys.Return) });

            // The typed URL must reach the action and also stay in the box afterwards.
            Assert.Equal("http://127.0.0.1/form", action.Url);
            Assert.Equal("http://127.0.0.1/form", url.Text);
        }

        [Fact]
        public void SecurityTabAddsARoleGrantsItReadAndDeleteRemovesIt()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            AclPresenter acl = OnTab<AclPresenter>(editor, "aclPresenter1");

            // Registered before the add click. The handler picks the first role in the dialog and
            // confirms.
            WhenShown<SelectRoleDialog>(d =>
                {
                    Find<ListBox>(d, "_rolesList").SelectedIndex = 0;
                    Find<Button>(d, "_okButton").PerformClick();
                });
            Find<Button>(acl, "addRoleButton").PerformClick();
            DataGrid grid = Find<DataGrid>(acl, "aclDataGrid");
            // Writing a PermissionValueDefinition into row 0, column 1 is expected to give the
            // phase one entry that allows Read.
            grid[0, 1] = new PermissionValueDefinition(true, false);

            AclEntry granted = phase.Acl.Entries.Cast<AclEntry>().Single();
            Assert.Equal(OC.Shared.PermissionType.Read, granted.Permission);
            Assert.Equal(OC.Shared.AccessType.Allow, granted.Type);

            // Delete on the only row must remove the entry from the model.
            PressDeleteOnFirstRow(grid);
            Assert.Empty(phase.Acl.Entries.Cast<AclEntry>());
            // The mouse-up is raised so the grid updates its buttons. With no rows left, Remove
            // must be disabled.
            MouseUp(grid);
            Assert.False(Find<Button>(acl, "removeRoleButton").Enabled);
        }

        [Fact]
        public void RedoOfARoleAddedToAnItemWithoutAclGivesItAnAclAgain()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            AclPresenter acl = OnTab<AclPresenter>(editor, "aclPresenter1");
            WhenShown<SelectRoleDialog>(d =>
                {
                    Find<ListBox>(d, "_rolesList").SelectedIndex = 0;
                    Find<Button>(d, "_okButton").PerformClick();
                });
            Find<Button>(acl, "addRoleButton").PerformClick();

            // Undoing the role removes the phase's ACL entry and marks the ACL deleted. Redo must
            // bring back both the ACL and its single entry.
            ClickMenu(editor, "mnuEditUndo");
            ClickMenu(editor, "mnuEditRedo");
            Assert.False(phase.Acl.Deleted);
            Assert.Single(phase.Acl.Entries.Cast<AclEntry>());
        }

        [Fact]
        public void ViewingAnActivityWithoutACachingEntryLeavesItsStaticDataAlone()
        {
            Editor editor = NewProject();
            AddPhase(editor);
            Click(editor, Selected(editor), "ctxPhaseAddActivitySet");
            TreeNode setNode = Selected(editor);
            Click(editor, setNode, "ctxActivitySetAddActivity");
            // Two activities are added. The second is selected afterwards, and the first stays at
            // setNode.Nodes[0].
            Click(editor, setNode, "ctxActivitySetAddActivity");
            TreeNode activityNode = Selected(editor);
            Activity activity = (Activity)((IItemBaseTreeNode)activityNode).Item;
            // As an activity of a project saved before the option existed.
            activity.StaticData.Remove("CachingEnabled");

            // Selecting the other activity and then coming back loads the activity's panel again,
            // now for the activity without the key.
            Tree(editor).SelectedNode = setNode.Nodes[0];
            Tree(editor).SelectedNode = activityNode;
            Application.DoEvents();

            // The panel shows caching as on by default for the missing key, but must not write the
            // key into StaticData just because the activity was viewed.
            Assert.True(Find<CheckBox>(Panel(editor), "chbEnableInterviewSession").Checked);
            Assert.False(activity.StaticData.ContainsKey("CachingEnabled"));
        }

        [Fact]
        public void DeleteKeyInThePredecessorsGridRemovesThePredecessor()
        {
            Editor editor = NewProject();
            Phase first = AddPhase(editor);
            Phase second = AddPhase(editor);
            // The predecessor is made on the model directly. The grid must show it when the second
            // phase, Content's node 1, is selected.
            new OC.Core.PredecessorRef().InitNew(second, first);
            Tree(editor).SelectedNode = Content(editor).Nodes[1];
            PressDeleteOnFirstRow(Find<DataGrid>(OnTab<ItemBaseEdit>(editor, "itemBaseEdit1"), "predecessorsGrid"));

            Assert.Equal(0, second.Predecessors.Count);
        }

        /// <summary>Selects the grid's first row and presses Delete there.</summary>
        private static void PressDeleteOnFirstRow(DataGrid grid)
        {
            // Select(0) marks row 0 as selected, which the grid's Delete handling acts on.
            grid.Select(0);
            Press(grid, Keys.Delete);
        }

        /// <summary>Releases the left button over the control as the end of a click there does.</summary>
        private static void MouseUp(Control control)
        {
            // OnMouseUp is protected, so a left-button release at (5, 5) in the control is raised
            // through reflection.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        [Fact]
        public void DeleteInATextBoxStaysInTheEditorWithAProjectBuilderAndAQuestionnaireOpen()
        {
            // A project builder designer and a questionnaire with a text box are opened beside the
            // editor. A Delete typed in the workflow editor's description box must reach neither
            // of them.
            _host.Application.GetFileNewMenuItem().DropDownItems.OfType<CommandMenuItem>()
                 .Single(i => i.Command is OCMS.ProjectBuilder.Commands.NewWorkflowCommand).PerformClick();
            var designer = _host.Application.GetMainForm().MdiChildren.OfType<OCMS.ProjectBuilder.ProjectDesigner>().Last();
            _host.Application.GetMenuItem("mnuNewInterview", PlugInFacade.Instance.GetPlugIn("InterviewEditor")).PerformClick();
            var questionnaire = _host.Application.GetMainForm().MdiChildren.OfType<OCMS.InterviewEditor.Editors.InterviewTreeForm>().Last();
            INode page = Field<INode>(questionnaire, "_interview").Children[0];
            // The InterviewEditorTests helpers select the page, add a text box to it, and then
            // select the page's second child.
            InterviewEditor.InterviewEditorTests.Select(questionnaire, page);
            InterviewEditor.InterviewEditorTests.AddElement(questionnaire, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            InterviewEditor.InterviewEditorTests.Select(questionnaire, page.Children[1]);

            // Neither the project builder's Edit > Delete nor the questionnaire's Remove takes the key.
            Assert.False(Press(Find<TextBox>(Panel(NewProject()), "txtDescription"), Keys.Delete));
            // The page still has both children, so the questionnaire's Remove did not run.
            Assert.Equal(2, page.Children.Count);
            // The designer is marked unchanged so closing it asks nothing, and no dialog is left
            // for later tests.
            designer.SetDirtyState(false);
            designer.Close();
        }

        [Fact]
        public void StaticDataTabAddsAPairAndDeleteRemovesIt()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            StaticDataEditor staticData = OnTab<StaticDataEditor>(editor, "staticDataEditor1");

            Find<Button>(staticData, "addButton").PerformClick();
            Assert.Equal(1, phase.StaticData.Count);
            // The grid's DataSource is an array with one row for the one pair.
            Assert.Equal(1, ((Array)Find<DataGrid>(staticData, "dataGrid1").DataSource).Length);

            PressDeleteOnFirstRow(Find<DataGrid>(staticData, "dataGrid1"));
            Assert.Equal(0, phase.StaticData.Count);
            MouseUp(Find<DataGrid>(staticData, "dataGrid1"));
            // With no rows left after the delete and mouse-up, the Remove button must be disabled.
            Assert.False(Find<Button>(staticData, "removeButton").Enabled);
        }

        [Fact]
        public void DeleteRemovesASelectedStaticDataRowScrolledOutOfView()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            StaticDataEditor staticData = OnTab<StaticDataEditor>(editor, "staticDataEditor1");
            DataGrid grid = Find<DataGrid>(staticData, "dataGrid1");
            // Thirty pairs are more than the grid shows at once, which the next assertion
            // confirms, so row 29 is out of view.
            for (int i = 0; i < 30; i++)
            {
                Find<Button>(staticData, "addButton").PerformClick();
            }
            Assert.True(grid.VisibleRowCount < 30);

            // Row 29 is the last pair. Deleting it must leave 29 pairs even though it is not
            // visible.
            grid.Select(29);
            Press(grid, Keys.Delete);
            Assert.Equal(29, phase.StaticData.Count);
        }

        [Fact]
        public void RenamingAStaticDataKeyToATakenOneKeepsTheEntry()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            StaticDataEditor staticData = OnTab<StaticDataEditor>(editor, "staticDataEditor1");
            Find<Button>(staticData, "addButton").PerformClick();
            Find<Button>(staticData, "addButton").PerformClick();
            DataGrid grid = Find<DataGrid>(staticData, "dataGrid1");

            // Giving row 1 the key of row 0 must throw. Afterwards both pairs must still exist,
            // and row 1 must keep a key the phase holds.
            Assert.ThrowsAny<Exception>(() => grid[1, 0] = grid[0, 0]);
            Assert.Equal(2, phase.StaticData.Count);
            Assert.True(phase.StaticData.ContainsKey((string)grid[1, 0]));
        }

        [Fact]
        public void PastedActivityAddsAPurposeOfItsOwnAndOfItsQuestionnaireOnce()
        {
            Editor editor = NewProject();
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            Purpose purpose = Project(editor).ProjectPurposes.Cast<Purpose>().Single();
            AddPhase(editor);
            Click(editor, Selected(editor), "ctxPhaseAddActivitySet");
            Click(editor, Selected(editor), "ctxActivitySetAddActivity");
            Activity activity = (Activity)((IItemBaseTreeNode)Selected(editor)).Item;
            // The purpose is put on the activity and also named by its questionnaire proxy. That
            // gives the paste two sources for the same purpose.
            activity.AddPurpose(purpose);
            SimpleQuestionnaireInterviewProxy form = new SimpleQuestionnaireInterviewProxy("Form");
            form.PurposeNames.Add(purpose.Name);
            // The proxy is registered in ProxyList under the project and activity, and the
            // activity's PlanningRef points at it.
            ProxyList.Instance[Project(editor), activity] = form;
            activity.PlanningRef = form.InterviewRef;
            Click(editor, Selected(editor), "ctxCutCopyPaste_Copy");

            Editor target = NewProject();
            AddPhase(target);
            Click(target, Selected(target), "ctxPhaseAddActivitySet");
            Click(target, Selected(target), "ctxCutCopyPaste_Paste");

            // The target project started with no purposes. After the paste it must hold exactly
            // one purpose with that name, not one from each source.
            Assert.Single(Project(target).ProjectPurposes.Cast<Purpose>(), p => p.Name == purpose.Name);
        }

        [Fact]
        public void EditMenuUndoesAndRedoesAnAddedPhase()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            AddPhase(editor);

            ClickMenu(editor, "mnuEditUndo");
            // Undo must take the phase out of both the model and the Content node. Redo must put
            // it back in both.
            Assert.Equal(0, project.Children.Count);
            Assert.Equal(0, Content(editor).Nodes.Count);
            ClickMenu(editor, "mnuEditRedo");
            Assert.Equal(1, project.Children.Count);
            Assert.Equal(1, Content(editor).Nodes.Count);
        }

        [Fact]
        public void CopiedAndCutPhasesArePastedIntoTheProjectContent()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            Phase phase = AddPhase(editor);

            Click(editor, Selected(editor), "ctxCutCopyPaste_Copy");
            Click(editor, Content(editor), "ctxCutCopyPaste_Paste");
            Assert.Equal(2, project.Children.Count);
            // The copy-and-paste adds a second phase object, not the same instance again.
            Assert.NotSame(phase, project.Children[1]);

            // Cut takes the first phase out. Pasting brings the count back to two in both the
            // model and the tree.
            Click(editor, Content(editor).Nodes[0], "ctxCutCopyPaste_Cut");
            Assert.Equal(1, project.Children.Count);
            Click(editor, Content(editor), "ctxCutCopyPaste_Paste");
            Assert.Equal(2, project.Children.Count);
            Assert.Equal(2, Content(editor).Nodes.Count);
        }

        [Fact]
        public void UndoAfterRedoOfAPastedPhaseTakesOutTheRedonePaste()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            AddPhase(editor);
            Click(editor, Selected(editor), "ctxCutCopyPaste_Copy");
            Click(editor, Content(editor), "ctxCutCopyPaste_Paste");

            // Undo, redo, then undo again: the last undo must remove the paste that redo put back,
            // leaving the single original phase.
            ClickMenu(editor, "mnuEditUndo");
            ClickMenu(editor, "mnuEditRedo");
            ClickMenu(editor, "mnuEditUndo");
            Assert.Equal(1, project.Children.Count);
            Assert.Equal(1, Content(editor).Nodes.Count);
        }

        /// <summary>Ends a drag of the item over the node with the effect.</summary>
        private static void Drop(Editor editor, TreeNode node, object item, DragDropEffects effect)
        {
            // The drop point is two pixels inside the node's bounds. It is turned into screen
            // coordinates, which DragEventArgs carries.
            System.Drawing.Point point = Tree(editor).PointToScreen(new System.Drawing.Point(node.Bounds.X + 2, node.Bounds.Y + 2));
            // OnDragDrop is protected, so the drop is raised through reflection with the item as
            // data and the effect as both the allowed and the chosen effect.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Tree(editor), new object[] { new DragEventArgs(new DataObject(item), 0, point.X, point.Y, effect, effect) });
            Application.DoEvents();
        }

        [Fact]
        public void RedoPastesAgainAPhaseCopiedByDrag()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            Phase phase = AddPhase(editor);
            // Dropping the phase on Content with Copy adds a second phase. Undo and redo must
            // leave two phases and two nodes.
            Drop(editor, Content(editor), phase, DragDropEffects.Copy);
            Assert.Equal(2, project.Children.Count);

            ClickMenu(editor, "mnuEditUndo");
            ClickMenu(editor, "mnuEditRedo");
            Assert.Equal(2, project.Children.Count);
            Assert.Equal(2, Content(editor).Nodes.Count);
        }

        [Fact]
        public void RedoOfAPastedPurposePutsItBackAfterAPhaseWasCopied()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            AddPhase(editor);
            TreeNode phaseNode = Selected(editor);
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            // A purpose dragged onto its root is moved and stays on the clipboard.
            Drop(editor, Purposes(editor), Purposes(editor).Nodes[0], DragDropEffects.Move);
            // After the purpose is removed, it is pasted back from what the move left on the
            // clipboard.
            Click(editor, Purposes(editor).Nodes[0], "ctxPurposeRemove");
            Click(editor, Purposes(editor), "ctxCutCopyPaste_Paste");
            Purpose pasted = project.ProjectPurposes.Cast<Purpose>().Single();

            ClickMenu(editor, "mnuEditUndo");
            // Copying the phase replaces the clipboard. The redo must still paste the same purpose
            // instance and must not paste the phase.
            Click(editor, phaseNode, "ctxCutCopyPaste_Copy");
            ClickMenu(editor, "mnuEditRedo");
            Assert.Same(pasted, project.ProjectPurposes.Cast<Purpose>().Single());
            Assert.Equal(1, project.Children.Count);
        }

        /// <summary>Drops the purpose's node on the project's list of default purposes.</summary>
        private static void DropOnDefaultPurposes(Editor editor, TreeNode purpose)
        {
            // Selecting the root brings up the project's panel, which holds the list of default
            // purposes.
            Tree(editor).SelectedNode = Tree(editor).Nodes[0];
            // OnDragDrop on the list is raised through reflection with the purpose's tree node as
            // the data.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(OnTab<ListBox>(editor, "lstDefaultPurposes"), new object[] { new DragEventArgs(new DataObject(purpose), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
        }

        [Fact]
        public void DefaultPurposeAddedAfterAnUndoneRemovalIsKeptFromItsRedo()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            PurposeTreeNode[] purposes = Purposes(editor).Nodes.Cast<PurposeTreeNode>().ToArray();
            // Purpose 0 is made a default, then removed, then the removal is undone. Purpose 1 is
            // made a default before the redo. The redo must keep purpose 1, so DefaultPurposes
            // ends as "name0,name1".
            DropOnDefaultPurposes(editor, purposes[0]);
            Click(editor, purposes[0], "ctxPurposeRemove");
            ClickMenu(editor, "mnuEditUndo");

            DropOnDefaultPurposes(editor, purposes[1]);
            ClickMenu(editor, "mnuEditRedo");
            Assert.Equal(purposes[0].Purpose.Name + "," + purposes[1].Purpose.Name, project.DefaultPurposes);
        }

        [Fact]
        public void UndoAfterRedoOfARemovedPurposeRestoresTheRuleThatNamedIt()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            string purpose = Project(editor).ProjectPurposes.Cast<Purpose>().Single().Name;
            // The phase's rule names the purpose. Removing the purpose shows the rule-change
            // dialog, which is accepted, and that clears the rule.
            phase.PurposeRule = purpose;
            WhenShown(f => f.Name == "PurposeRuleChangeDialog", d => ((IButtonControl)d.AcceptButton).PerformClick());
            Click(editor, Purposes(editor).Nodes[0], "ctxPurposeRemove");
            Assert.Equal(string.Empty, phase.PurposeRule.Trim());

            // Undo, redo, then undo again must bring back the rule text that named the purpose.
            ClickMenu(editor, "mnuEditUndo");
            ClickMenu(editor, "mnuEditRedo");
            ClickMenu(editor, "mnuEditUndo");
            Assert.Equal(purpose, phase.PurposeRule);
        }

        [Fact]
        public void UndoOfAPurposesOverviewChangeTakesBackThePurposesItLinked()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            Purpose[] purposes = Project(editor).ProjectPurposes.Cast<Purpose>().ToArray();

            // The first purpose is ticked while the rule names the second.
            WhenShown<PurposesOverview>(d =>
                {
                    // In row 0, column 3 ticks the first purpose and column 2 sets a rule naming
                    // the second. After saving, the phase is linked only to the second purpose.
                    DataGrid grid = Find<DataGrid>(d, "_purposesOverviewGrid");
                    grid[0, 3] = true;
                    grid[0, 2] = purposes[1].Name;
                    Find<Button>(d, "_saveButton").PerformClick();
                });
            ClickMenu(editor, "mnuPurposesOverview");
            Assert.Same(purposes[1], ((PurposeRef)phase.Purposes.Cast<object>().Single()).Purpose);

            // Undo must take back the links the overview made, on the phase and on both purposes'
            // Items.
            ClickMenu(editor, "mnuEditUndo");
            Assert.Empty(phase.Purposes.Cast<object>());
            Assert.Empty(purposes[0].Items.Cast<object>());
            Assert.Empty(purposes[1].Items.Cast<object>());
        }

        [Fact]
        public void ContextMenusOfferWhatTheClickedItemTakes()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            AddPhase(editor);
            TreeNode phaseNode = Selected(editor);
            Click(editor, phaseNode, "ctxPhaseAddActivitySet");
            TreeNode setNode = Selected(editor);
            Click(editor, setNode, "ctxActivitySetAddActivity");
            TreeNode activityNode = Selected(editor);
            Click(editor, activityNode, "ctxActivityAddAction");

            ContextMenuStrip menu = Opened(editor, activityNode);
            // With an action under it, the activity's menu offers Add Action but not Add
            // Interview.
            Assert.False(menu.Items["ctxActivityAddInterview"].Enabled);
            Assert.True(menu.Items["ctxActivityAddAction"].Enabled);
            menu.Items["ctxCutCopyPaste_Copy"].PerformClick();
            // The copied activity can be pasted into an activity set but not directly into a
            // phase.
            Assert.False(Opened(editor, phaseNode).Items["ctxCutCopyPaste_Paste"].Enabled);
            Assert.True(Opened(editor, setNode).Items["ctxCutCopyPaste_Paste"].Enabled);

            // The Edit menu opened away from the tree disables its items; the context menu's
            // paste still pastes.
            Field<Panel>(editor, "pnlEditor").Focus();
            // The Edit menu is opened and closed while the panel has focus, which disables its
            // items. The context menu's paste must still add the second activity.
            Field<ToolStripMenuItem>(editor, "mnuEdit").ShowDropDown();
            Field<ToolStripMenuItem>(editor, "mnuEdit").HideDropDown();
            Click(editor, setNode, "ctxCutCopyPaste_Paste");
            Assert.Equal(2, ((ActivitySet)((IItemBaseTreeNode)setNode).Item).Children.Count);
        }

        [Fact]
        public void RolesAreRenamedInTheirEditorAndByLabelEdit()
        {
            Editor editor = NewProject();
            TreeNode roleNode = Roles(editor).Nodes[0];
            ProjectRole role = ((RoleTreeNode)roleNode).Role;
            Tree(editor).SelectedNode = roleNode;
            // The role's name box is in the panel. The new name must reach both the role and the
            // node's text once focus leaves the box.
            TextBox name = Find<TextBox>(Field<Panel>(editor, "pnlEditor"), "_nameBox");

            name.Focus();
            name.Text = "Approver";
            Tree(editor).Focus();
            Application.DoEvents();
            Assert.Equal("Approver", role.Name);
            Assert.Equal("Approver", roleNode.Text);

            // OnAfterLabelEdit is protected, so a finished label edit with the text Reviewer is
            // raised through reflection. The role must take the new name.
            typeof(TreeView).GetMethod("OnAfterLabelEdit", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Tree(editor), new object[] { new NodeLabelEditEventArgs(roleNode, "Reviewer") });
            Assert.Equal("Reviewer", role.Name);
        }

        [Fact]
        public void SwitchingNodesTakesThePreviousEditorsOutOfThePanel()
        {
            Editor editor = NewProject();
            Panel panel = Field<Panel>(editor, "pnlEditor");

            // The role's editor leaves its error provider's window in the panel beside it.
            Tree(editor).SelectedNode = Roles(editor).Nodes[0];
            Tree(editor).SelectedNode = Tree(editor).Nodes[0];
            Tree(editor).SelectedNode = Purposes(editor);
            Application.DoEvents();

            // After the three selections, Purposes has no panel of its own. The panel must be
            // fully empty, including the role editor's error provider.
            Assert.Empty(panel.Controls);
        }

        [Fact]
        public void RemoveOnARightClickedPurposeRemovesThatPurposeNotTheSelectedOne()
        {
            Editor editor = NewProject();
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            TreeView tree = Tree(editor);
            TreeNode selected = Purposes(editor).Nodes[0];
            TreeNode clicked = Purposes(editor).Nodes[1];
            tree.SelectedNode = selected;

            // A right click opens the clicked node's menu and leaves the selection as it is.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, clicked.Bounds.X + 2, clicked.Bounds.Y + 2, 0) });
            // The right click has already opened the strip for the clicked node. Remove must
            // delete that second purpose and leave the selected one.
            tree.ContextMenuStrip.Items["ctxPurposeRemove"].PerformClick();

            Assert.Same(((PurposeTreeNode)selected).Purpose, Project(editor).ProjectPurposes.Cast<Purpose>().Single());
        }

        [Fact]
        public void RemovingARoleMarksTheProjectChanged()
        {
            Editor editor = NewProject();
            // A new project's title has no asterisk. The asterisk appears once a change is made.
            Assert.DoesNotContain("*", editor.Text);

            // Removing the one role a new project starts with must empty the Roles node and mark
            // the editor changed.
            Click(editor, Roles(editor).Nodes[0], "ctxRoleRemove");

            Assert.Equal(0, Roles(editor).Nodes.Count);
            Assert.EndsWith("*", editor.Text);
        }

        [Fact]
        public void MenuStripLeavesThePropertyTabsUncovered()
        {
            Editor editor = NewProject();

            // The menu strip's bottom must not go below the panel's top, so it does not cover the
            // property tabs.
            Assert.True(Field<MenuStrip>(editor, "mainMenu1").Bottom <= Field<Panel>(editor, "pnlEditor").Top);
        }

        [Fact]
        public void ClosingAChangedProjectAsksToSaveAndCloses()
        {
            Editor editor = NewProject();
            AddPhase(editor);

            // The changed project asks to be saved when closed. Answering No must close and
            // dispose it.
            WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Controls.OfType<Button>().Single(b => b.Text == "No").PerformClick());
            editor.Close();
            Application.DoEvents();

            Assert.True(editor.IsDisposed);

            // Closing validates the empty description box, which must not count as a change.
            Editor unchanged = NewProject();
            // The handler clicks Cancel if a save prompt appears, which would keep the editor open
            // and fail IsDisposed. The using block removes the handler afterwards so it cannot
            // answer a later box.
            using (WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick()))
            {
                unchanged.Close();
                Application.DoEvents();
            }
            Assert.True(unchanged.IsDisposed);
        }

        [Fact]
        public void OptionsPageDrawsItsButtonsInsideTheirGroups()
        {
            using (OCMS.Plugins.Dialogs.Options options = new OCMS.Plugins.Dialogs.Options())
            {
                options.Show();
                Button reset = options.Controls.Find("resetDialogsButton", true).OfType<Button>().Single();
                Button clear = options.Controls.Find("cmdClearFileHistory", true).OfType<Button>().Single();
                TabPage page = (TabPage)reset.FindForm().Parent;
                ((TabControl)page.Parent).SelectedTab = page;
                Application.DoEvents();

                // Each button must fit inside its parent group's client area in both width and
                // height.
                Assert.True(reset.Right <= reset.Parent.ClientSize.Width && reset.Bottom <= reset.Parent.ClientSize.Height);
                Assert.True(clear.Right <= clear.Parent.ClientSize.Width && clear.Bottom <= clear.Parent.ClientSize.Height);
            }
        }

        [Fact]
        public void OptionsPageSavesWithTheUndoLevelsBoxCleared()
        {
            using (OCMS.Plugins.Dialogs.Options options = new OCMS.Plugins.Dialogs.Options())
            {
                options.Show();
                CheckBox unlimited = options.Controls.Find("chkUnlimitedUndo", true).OfType<CheckBox>().Single();
                TabPage page = (TabPage)unlimited.FindForm().Parent;
                ((TabControl)page.Parent).SelectedTab = page;
                Application.DoEvents();
                // Unlimited undo is turned off and the undo-levels box emptied. OK must still
                // close the dialog with DialogResult.OK.
                unlimited.Checked = false;
                options.Controls.Find("txtUndoLevels", true).OfType<TextBox>().Single().Text = "";

                ((IButtonControl)options.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, options.DialogResult);
            }
        }

        [Fact]
        public void ToolBarMovesAPhaseUpAndDown()
        {
            Editor editor = NewProject();
            Project project = Project(editor);
            Phase first = AddPhase(editor);
            Phase second = AddPhase(editor);
            ToolBar toolBar = Field<ToolBar>(editor, "_toolBar");
            // OnButtonClick is protected. Buttons are found by ImageIndex, where 1 is the button
            // expected to move the selected phase up and 2 the one to move it down.
            MethodInfo click = typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic);

            // The second phase was added last and is still selected. Button 1 moves it up, and the
            // model and Content's first node must both show it first.
            click.Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons.Cast<ToolBarButton>().Single(b => b.ImageIndex == 1)) });
            Assert.Same(second, project.Children[0]);
            Assert.Same(second, ((IItemBaseTreeNode)Content(editor).Nodes[0]).Item);

            Tree(editor).SelectedNode = Content(editor).Nodes[0];
            // With the second phase, now at index 0, selected, button 2 moves it down, so the
            // first phase is first again.
            click.Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons.Cast<ToolBarButton>().Single(b => b.ImageIndex == 2)) });
            Assert.Same(first, project.Children[0]);
        }

        [Fact]
        public void CheckPurposeRulesCorrectsARuleNamingAnUnknownPurpose()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            string known = Project(editor).ProjectPurposes.Cast<Purpose>().Single().Name;
            // The rule names a known purpose OR an unknown one. Accepting the dialog that Check
            // Purpose Rules shows must leave only the known name.
            phase.PurposeRule = known + " OR Unknown";

            WhenShown(f => f.Name == "PurposeRuleChangeDialog", d => ((IButtonControl)d.AcceptButton).PerformClick());
            ClickMenu(editor, "checkPurposeRulesMenuItem");

            Assert.Equal(known, phase.PurposeRule.Trim());
        }

        [Fact]
        public void PurposeRuleEditorListsThePurposesForAnUnparsableRuleAndStaysOpenOnOk()
        {
            Editor editor = NewProject();
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            AddPhase(editor);
            ItemBaseEdit edit = OnTab<ItemBaseEdit>(editor, "itemBaseEdit1");
            // The rule cannot be parsed, so the edit click first shows an error box. Its handler
            // registers the editor's handler before answering it with OK.
            Find<TextBox>(edit, "txtPurposeRule").Text = "(Unbalanced";
            Func<Form, bool> errorBox = f => f.GetType().Name == "MessageBoxForm";
            Action<Form> answer = f => f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            int listed = -1;
            bool open = false;
            Timer stillOpen = null;

            WhenShown(errorBox, box =>
                {
                    WhenShown<PurposeRuleEditor>(d =>
                        {
                            // The editor lists the project's one purpose even though the rule
                            // could not be parsed.
                            listed = Find<ListView>(d, "_purposesList").Items.Count;
                            WhenShown(errorBox, answer);
                            Find<TextBox>(d, "_ruleTextBox").Text = "(Unbalanced";
                            // OK with the same unparsable rule shows another error, answered by
                            // the handler registered just above. The editor must then still be
                            // open.
                            Find<Button>(d, "_okButton").PerformClick();
                            // Sees the editor still showing, records that, and closes it with
                            // Cancel. The handle is disposed after the edit click returns.
                            stillOpen = WhenShown(f => f == d, f => { open = true; Find<Button>(d, "_cancelButton").PerformClick(); });
                        });
                    answer(box);
                });
            Find<Button>(edit, "_editPurposeRuleButton").PerformClick();
            stillOpen.Dispose();

            Assert.Equal(1, listed);
            Assert.True(open);
            // Cancelling leaves the property box's rule text as it was.
            Assert.Equal("(Unbalanced", Find<TextBox>(edit, "txtPurposeRule").Text);
        }

        [Fact]
        public void PurposesOverviewEditsARuleAndDeleteRemovesNoRow()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            Click(editor, Purposes(editor), "ctxPurposesAddPurpose");
            string purpose = Project(editor).ProjectPurposes.Cast<Purpose>().Single().Name;

            WhenShown<PurposesOverview>(d =>
                {
                    DataGrid grid = Find<DataGrid>(d, "_purposesOverviewGrid");
                    grid.Focus();
                    // A click on the row header ends the edit that focusing started.
                    grid.EndEdit(grid.TableStyles[0].GridColumnStyles[0], 0, true);
                    // After the edit is ended, Delete on the first row must not remove it. The
                    // rule is then set in column 2 and saved to the phase.
                    PressDeleteOnFirstRow(grid);
                    grid[0, 2] = purpose;
                    Find<Button>(d, "_saveButton").PerformClick();
                });
            ClickMenu(editor, "mnuPurposesOverview");

            Assert.Equal(purpose, phase.PurposeRule);
        }

        [Fact]
        public void PurposesOverviewShowsSaveBesideCancelAndTakesDeleteInItsEmptyGrid()
        {
            Editor editor = NewProject();
            // The bounds are captured inside the handler because the dialog is closed before
            // ClickMenu returns.
            System.Drawing.Rectangle save = System.Drawing.Rectangle.Empty;
            System.Drawing.Rectangle cancel = System.Drawing.Rectangle.Empty;

            WhenShown<PurposesOverview>(d =>
                {
                    save = Find<Button>(d, "_saveButton").Bounds;
                    cancel = Find<Button>(d, "_cancelButton").Bounds;
                    // Delete in the empty grid must not throw. The dialog is then cancelled.
                    Press(Find<DataGrid>(d, "_purposesOverviewGrid"), Keys.Delete);
                    Find<Button>(d, "_cancelButton").PerformClick();
                });
            ClickMenu(editor, "mnuPurposesOverview");

            // Save must have been laid out (its bounds are not empty) and must not overlap Cancel.
            Assert.False(save.IsEmpty || save.IntersectsWith(cancel));
        }

        [Fact]
        public void ProjectSavedAsAFileComesBackThroughOpenAndOpenRecent()
        {
            Editor editor = NewProject();
            Phase phase = AddPhase(editor);
            phase.Name = "Review";
            // A unique temp file name, deleted in finally whether the test passes or not.
            string file = Path.Combine(Path.GetTempPath(), "wfe-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                SaveAsToFile(editor, file);
                Assert.True(File.Exists(file));

                // Open shows the resource selector. Its handler first registers the answer for the
                // file dialog that Open From File shows, then clicks that button.
                WhenShown<ResourceSelector>(d =>
                    {
                        WhenFileDialogShown(file);
                        Find<Button>(d, "_btnOpenFromFile").PerformClick();
                    });
                PlugInMenuItem("openAdvanceWorkflow").PerformClick();
                Application.DoEvents();
                Editor opened = _host.Application.GetMainForm().MdiChildren.OfType<Editor>().Last();
                Assert.NotSame(editor, opened);
                Assert.Equal("Review", ((Phase)Project(opened).Children.Cast<object>().Single()).Name);
                // Opening from a file reports the full path in the host's status bar.
                Assert.Equal(file + " opened.", _host.Application.StatusBarText);

                // The first entry of the plug-in's recent-files menu is expected to be the file
                // just opened. Clicking it opens a third editor with the same project.
                ToolStripItem recent = ((IEditorPlugin)PlugInFacade.Instance.GetPlugIn("WorkflowEditor")).ResentMenu.DropDownItems[0];
                recent.PerformClick();
                Application.DoEvents();
                Editor reopened = _host.Application.GetMainForm().MdiChildren.OfType<Editor>().Last();
                Assert.NotSame(opened, reopened);
                Assert.Equal(Project(opened).Name, Project(reopened).Name);
                Assert.Equal("Review", ((Phase)Project(reopened).Children.Cast<object>().Single()).Name);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>Runs the editor's Save As and answers its dialogs with a file.</summary>
        private static void SaveAsToFile(Editor editor, string file)
        {
            // The save dialog is set to a file location. The file dialog's answer is registered
            // before confirming, since confirming opens it.
            WhenShown<SaveResourceDialog>(d =>
                {
                    d.ResourceLocationType = ResourceLocationType.File;
                    WhenFileDialogShown(file);
                    ((IButtonControl)d.AcceptButton).PerformClick();
                });
            ClickMenu(editor, "mnuFileSaveAs");
        }

        [Fact]
        public void SavedProjectFileEnablesTheClearFileHistoryButtonWhichClearsIt()
        {
            Editor editor = NewProject();
            string file = Path.Combine(Path.GetTempPath(), "wfe-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                SaveAsToFile(editor, file);
                Assert.True(File.Exists(file));

                using (OCMS.Plugins.Dialogs.Options options = new OCMS.Plugins.Dialogs.Options())
                {
                    options.Show();
                    Button clear = options.Controls.Find("cmdClearFileHistory", true).OfType<Button>().Single();
                    TabPage page = (TabPage)clear.FindForm().Parent;
                    ((TabControl)page.Parent).SelectedTab = page;
                    Application.DoEvents();

                    // After a save to file, the history is not empty, so Clear is enabled.
                    // Clicking it must disable it and empty the recent-file list.
                    Assert.True(clear.Enabled);
                    clear.PerformClick();
                    Assert.False(clear.Enabled);
                }
                Assert.Empty(SettingsFacade.Instance.GetRecentFileList());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AddInterviewAttachesTheQuestionnairePickedInTheSelectorAndUndoDetachesIt()
        {
            // The temp name uses the default extension of the questionnaire content type, so the
            // selector accepts the file.
            string file = Path.Combine(Path.GetTempPath(), "wfe-" + Guid.NewGuid().ToString("N") + ContentTypeFacade.GetDefaultFileExtension(ContentTypeIds.Questionnaire));
            try
            {
                Questionnaire questionnaire = new Questionnaire("Form", "Form") { ContentId = new ContentId("Form", ContentTypeIds.Questionnaire) };
                // The questionnaire is saved to the file. A ContentId for it is then read back
                // from that file by the resource selector.
                Assert.True(ResourceStore.Save(questionnaire, file, null));
                ContentId form = new ResourceSelectorFacade(ContentTypeIds.Questionnaire).GetResourcesFromFiles(new[] { file }).Cast<ContentId>().Single();
                Editor editor = NewProject();
                AddPhase(editor);
                Click(editor, Selected(editor), "ctxPhaseAddActivitySet");
                Click(editor, Selected(editor), "ctxActivitySetAddActivity");
                TreeNode activityNode = Selected(editor);

                WhenShown<InterviewSelector>(d =>
                    {
                        // Listed as a search on the server lists it.
                        ListView list = Find<ListView>(d, "_resourceList");
                        // The selector's list is filled directly with an item tagged with the
                        // ContentId, as a server search would add it, and that item is selected.
                        list.Items.Add(new ListViewItem(new[] { form.Name, form.FriendlyName, form.Description }) { Tag = form }).Selected = true;
                        Find<Button>(d, "_selectButton").PerformClick();
                    });
                Click(editor, activityNode, "ctxActivityAddInterview");

                Activity activity = (Activity)((IItemBaseTreeNode)activityNode).Item;
                // The activity's PlanningRef becomes "Questionnaire: " plus the form name. A
                // single child node named Form appears, and Add Action is then not offered.
                Assert.Equal("Questionnaire: Form", activity.PlanningRef);
                Assert.Equal("Form", activityNode.Nodes.Cast<TreeNode>().Single().Text);
                Assert.False(Opened(editor, activityNode).Items["ctxActivityAddAction"].Enabled);

                // Undo detaches it again.
                ClickMenu(editor, "mnuEditUndo");
                // Undo must remove the proxy registered for this project and activity.
                Assert.Null(ProxyList.Instance[Project(editor), activity]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void InheritedDenyCannotBeChangedOnTheChild()
        {
            // The inherited definition denies Read and leaves the other two permissions undefined.
            // The entry's own permissions start empty.
            PermissionDefinition inherited = new PermissionDefinition(PermissionValue.Deny, PermissionValue.Undefined, PermissionValue.Undefined);
            Project project = ProjectRepository.Instance.GetNewProject();
            Phase phase = ProjectRepository.GetNewPhase(project, project);
            AclViewEntry entry = new AclViewEntry(PermissionDefinition.CreateEmpty(), phase, (ProjectRole)project.Roles[0], inherited);

            // The inherited deny shows as on and read-only. Assigning it back to itself must leave
            // the entry's own Read undefined.
            Assert.True(entry.DenyRead.IsOn);
            Assert.True(entry.DenyRead.ReadOnly);
            entry.DenyRead = entry.DenyRead;
            Assert.Equal(PermissionValue.Undefined, entry.Permission.Read);
        }
    }
}
