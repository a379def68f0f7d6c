/*
 * Drives the project builder plug-in inside one shared host. The tests create projects through
 * File > New, edit them in the grid, save and reopen them, and run the Excel and MS Project
 * exports. Every test opens a designer with NewProject and finds its single ProjectControl. Select
 * imitates a press on an item. Click reaches a private menu field by reflection and opens the
 * menus above it first, so their enabling logic runs. OpenedBy compares the main window's MDI
 * children before and after an action to find the new designer. Describe turns a project into a
 * string, so that saved and reopened projects can be compared. Close clears the dirty flag first,
 * so no save prompt is left open for the next test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Plugins.RecentInformation;
using Zenleza.OC.OCMS.Plugins.Services.Impl;
using Zenleza.OC.OCMS.ProjectBuilder;
using Zenleza.OC.OCMS.ProjectBuilder.Commands;
using Zenleza.OC.OCMS.ProjectBuilder.Controls;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow;
using Zenleza.OC.Tests.Host;
using static Zenleza.OC.Tests.Host.HostDriver;

namespace Zenleza.OC.Tests.ProjectBuilder
{
    /// <summary>
    /// The project builder as the host loads it: File > New, editing in the grid, saving and
    /// opening again, and the exports.
    /// </summary>
    [Collection("Host")]
    public partial class ProjectBuilderTests
    {
        /// <summary>
        /// The host fixture is shared by the "Host" collection and gives access to the running
        /// application, its main form and its menus.
        /// </summary>
        private readonly HostFixture _host;

        public ProjectBuilderTests(HostFixture host)
        {
            // xUnit hands in the collection's fixture, so every test works in the same host and
            // must close the windows it opens.
            _host = host;
        }

        [Fact]
        public void FileNewOpensTheGridWithRoleTransactionGroupAndInterviewActivity()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);

            // Assert.Single returns the only element, so the checks chain: one column, which is a
            // RoleControl bound to the project's only role.
            RoleControl column = Assert.IsType<RoleControl>(Assert.Single(grid.Columns));
            Assert.Same(Assert.Single(grid.Project.GetRoles()), column.Role);
            TransactionControl transaction = Assert.IsType<TransactionControl>(Assert.Single(Items(grid)));
            GroupControl group = Assert.IsType<GroupControl>(Assert.Single(Items(transaction)));
            CustomInterviewActivityControl activity = Assert.IsType<CustomInterviewActivityControl>(Assert.Single(Items(group)));
            // The default activity starts with write permission for the only role; the permission
            // test below starts from this state.
            Assert.True(activity.Activity.HasPermission(column.Role, PermissionType.Write));

            // New selects the project row with the list focused, where Delete leaves the project
            // and its selected role; on an activity it removes the activity.
            Control list = grid.Controls.OfType<ContainerSubControl>().Single();
            // Delete is sent to the grid's one ContainerSubControl list, the control that takes
            // its keys.
            Press(list, Keys.Delete);
            Assert.Same(transaction, Assert.Single(Items(grid)));
            Assert.Same(column, Assert.Single(grid.Columns));
            // Once the activity is both active and selected, the same key removes it and the
            // group's workflow children become empty.
            Select(grid, activity);
            Press(list, Keys.Delete);
            Assert.Empty(group.WorkflowGroup.Children);
            Close(designer);
        }

        [Fact]
        public void EditMenuAddsEachActivityKindGroupsTransactionsAndTheHeaderAddsRoles()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);
            // The first grid item is the transaction and its first item the group, as File > New
            // creates them.
            TransactionControl transaction = (TransactionControl)grid[0];
            GroupControl group = (GroupControl)transaction[0];

            Select(grid, group);
            // A plain interview activity is added through the group's add button; the Edit menu
            // offers it only with an interview to attach.
            ((Button)group.AddButton).PerformClick();
            // The add button shows the private _addContextMenu. Flatten searches its nested
            // entries for _mnuAddActivity, and the menu is closed again after the click.
            var addMenu = (ContextMenuStrip)typeof(ProjectDesigner).GetField("_addContextMenu", BindingFlags.Instance | BindingFlags.NonPublic)
                                                                   .GetValue(designer);
            Flatten(addMenu.Items).Single(i => i.Name == "_mnuAddActivity").PerformClick();
            addMenu.Close();
            // Each Click opens the menus above the entry and fails if the entry is disabled, so
            // every activity kind must be offered while the group is selected.
            foreach (string item in new[] { "_mnuAddInvitation", "_mnuAddSigningStep", "_mnuAddInfoPathActivity", "_mnuAddDataSubmitActivity" })
            {
                Click(designer, item);
            }
            Select(grid, transaction);
            Click(designer, "_mnuAddGroup");
            Select(grid, grid);
            Click(designer, "_mnuAddTransaction");
            // The column header's add action adds a second role.
            grid.PerformAddColumnClick();

            // Seven controls in list order: the default activity, the added plain one, the two
            // invitation controls, the signing step, InfoPath and data submit. The model also has
            // seven children.
            Assert.Equal(new[] { typeof(CustomInterviewActivityControl), typeof(CustomInterviewActivityControl), typeof(InviteeDetails),
                                 typeof(InvitationSend), typeof(SigningStep), typeof(InfoPathActivityControl), typeof(DataSubmitActivityControl) },
                         Items(group).Select(i => i.GetType()));
            Assert.Equal(7, group.WorkflowGroup.Children.Count);
            // One group, one transaction and one role were each added, so every count goes from
            // one to two.
            Assert.Equal(2, Items(transaction).Count);
            Assert.Equal(2, Items(grid).Count);
            Assert.Equal(2, grid.Project.GetRoles().Length);
            Assert.Equal(2, grid.Columns.Count);
            // The keys of Undo and Redo follow the stack, not the state of the Edit menu when it
            // last opened (Redo off then).
            Control list = grid.Controls.OfType<ContainerSubControl>().Single();
            // Ctrl+Z undoes the last step, the header's role, and leaves one role; Ctrl+Y adds it
            // back, which gives two.
            Press(list, Keys.Control | Keys.Z);
            Assert.Single(grid.Project.GetRoles());
            Press(list, Keys.Control | Keys.Y);
            Assert.Equal(2, grid.Project.GetRoles().Length);
            Close(designer);
        }

        [Fact]
        public void ClickOnAPermissionCellChangesItAndUndoRedoFollow()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);
            // The default activity and the only role column, whose cell is clicked below.
            var activity = (ActivityBaseControl)((ItemContainer)((ItemContainer)grid[0])[0])[0];
            var column = (RoleControl)grid.Columns[0];

            // Item's non-public OnColumnClick is invoked with arguments for this activity and
            // column, as a click on the cell would call it.
            Action clickCell = () => typeof(Item).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                                                 .Invoke(activity, new object[] { new ColumnEventArgs(activity, column, false) });
            // The cell cycles write, none, read, write: from the default write state this first
            // click gives none, and the two later clicks give read and then write.
            clickCell();
            Assert.False(activity.Activity.HasPermission(column.Role, PermissionType.Write));

            // Undo on the menu brings write back, and Redo removes it again, so the permission
            // change is on the undo stack.
            Click(designer, "_mnuUndo");
            Assert.True(activity.Activity.HasPermission(column.Role, PermissionType.Write));
            Click(designer, "_mnuRedo");
            Assert.False(activity.Activity.HasPermission(column.Role, PermissionType.Write));

            // No access is followed by read access (drawn from View), then by write access.
            Assert.False(activity.Activity.HasPermission(column.Role, PermissionType.View));
            clickCell();
            Assert.True(activity.Activity.HasPermission(column.Role, PermissionType.View));
            Assert.False(activity.Activity.HasPermission(column.Role, PermissionType.Write));
            clickCell();
            Assert.True(activity.Activity.HasPermission(column.Role, PermissionType.Write));
            Close(designer);
        }

        [Fact]
        public void WriteAccessCycledToNoneLeavesTheRoleWithoutReadAccess()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);
            var activity = (ActivityBaseControl)((ItemContainer)((ItemContainer)grid[0])[0])[0];
            IRole role = grid.Project.GetRoles().Single();

            // The command runs directly on the model, without the grid, and the role must come out
            // without read permission.
            new ChangePermissionCommand(activity.Activity, role, 1).Execute();
            Assert.False(activity.Activity.HasPermission(role, PermissionType.Read));
            Close(designer);
        }

        [Fact]
        public void ExpandingACollapsedGroupCanBeCancelled()
        {
            ProjectDesigner designer = NewProject();
            GroupControl group = (GroupControl)((TransactionControl)Grid(designer)[0])[0];
            // The group is collapsed first, so the later assignment is a real expand that raises
            // Expanding.
            group.Collapse(false);

            group.Expanding += (s, e) => e.Cancel = true;
            // The handler cancels the expand, so the property stays false after being set to true.
            group.IsExpanded = true;
            Assert.False(group.IsExpanded);
            Close(designer);
        }

        [Fact]
        public void ProjectControlWithoutAProjectCanBeDisposed()
        {
            // A ProjectControl that was never given a project must dispose without throwing; the
            // test passes by not throwing.
            new ProjectControl().Dispose();
        }

        [Fact]
        public void MoveUpAndDownReorderTheActivities()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);
            GroupControl group = (GroupControl)((ItemContainer)grid[0])[0];
            // With the default activity selected, the added data submit activity goes in after it,
            // at index 1.
            Item first = group[0];
            Select(grid, first);
            Click(designer, "_mnuAddDataSubmitActivity");
            Item second = group[1];

            Select(grid, second);
            Click(designer, "_mnuMoveUp");
            // The reorder is checked in the controls and in the model, through the Tag that holds
            // each control's workflow node.
            Assert.Equal(new[] { second, first }, Items(group));
            Assert.Same(second.Tag, group.WorkflowGroup.Children[0]);

            Click(designer, "_mnuMoveDown");
            Assert.Equal(new[] { first, second }, Items(group));
            Assert.Same(first.Tag, group.WorkflowGroup.Children[0]);
            Close(designer);
        }

        [Fact]
        public void CopyPasteAddsACopyAndCutPasteMovesTheActivity()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);
            GroupControl group = (GroupControl)((ItemContainer)grid[0])[0];
            Item original = group[0];

            Select(grid, original);
            // Copy and then Paste on the same activity adds a second node, which is a different
            // object from the original's.
            Click(designer, "_mnuCopy");
            Click(designer, "_mnuPaste");
            Assert.Equal(2, group.WorkflowGroup.Children.Count);
            Assert.NotSame(original.Tag, group[1].Tag);

            Select(grid, original);
            // Cut takes the original node out of the model at once, which leaves only the copy.
            Click(designer, "_mnuCut");
            Assert.Equal(1, group.WorkflowGroup.Children.Count);
            Assert.DoesNotContain(original.Tag, group.WorkflowGroup.Children.Cast<object>());
            Select(grid, group);
            // Pasting with the group selected puts the cut activity back, so the controls and the
            // model both hold two again.
            Click(designer, "_mnuPaste");
            Assert.Equal(2, Items(group).Count);
            Assert.Equal(2, group.WorkflowGroup.Children.Count);
            Close(designer);
        }

        [Fact]
        public void SavedProjectComesBackThroughFileOpenAndOpenRecent()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);
            // A second role makes the saved project differ from a fresh one, so the comparisons
            // below check real content.
            grid.PerformAddColumnClick();
            string folder = Path.Combine(Path.GetTempPath(), "pb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Saved" + ContentTypeFacade.GetDefaultFileExtension(ContentTypeIds.Project));
            // The message box handler below stays registered after the test; this flag, cleared in
            // finally, stops it from closing other tests' boxes.
            bool watchMessages = true;
            try
            {
                // The private DoSaveToFile is called with the path, so no dialog is needed; it
                // returns whether the save succeeded.
                var saveAs = new SaveAsCommand(grid.Project, null, folder, designer);
                Assert.True((bool)typeof(SaveAsCommand).GetMethod("DoSaveToFile", BindingFlags.Instance | BindingFlags.NonPublic)
                                                         .Invoke(saveAs, new object[] { file }));
                designer.SetSaveMenuItemEnable(true);
                string saved = Describe(grid.Project);
                // Save As records the plain file path as the recent entry's location.
                RecentInfoItem savedAs = RecentInfoContainer.GetRecentInfoItems("Zenleza.OC.OCMS.ProjectBuilder").First(i => i.Location == file);

                // The file is opened once through the host and once through the menu, where the
                // selector is answered with the file; both must match the saved description.
                ProjectDesigner opened = OpenedBy(() => _host.Application.OpenFile(file));
                Assert.Equal(saved, Describe(Grid(opened).Project));
                AnswerSelectorWithFile(file);
                ProjectDesigner openedFromMenu = OpenedBy(_host.Application.GetMenuItem("openWorkflow", PlugIn).PerformClick);
                Assert.Equal(saved, Describe(Grid(openedFromMenu).Project));

                // Save As keeps the path on the recent list, File > Open the file's address
                // (file:///...) in its place. A missing file would be reported in a message box.
                RecentInfoItem openedAs = RecentInfoContainer.GetRecentInfoItems("Zenleza.OC.OCMS.ProjectBuilder").Single(i => i.Location.EndsWith(file));
                Assert.Equal(new Uri(file).AbsoluteUri, openedAs.Location);
                // Any message box is closed so that it cannot block a reopen.
                WhenShown(f => watchMessages && f.GetType().Name == "MessageBoxForm", f => f.Close());
                // Both recent entries, the plain path and the file address, must reopen a project
                // equal to the saved one.
                foreach (RecentInfoItem recent in new[] { savedAs, openedAs })
                {
                    ProjectDesigner reopened = OpenedBy(() => PlugIn.CreateOpenRecentCommand(recent).Execute());
                    Assert.Equal(saved, Describe(Grid(reopened).Project));
                    Close(reopened);
                }
                Close(opened);
                Close(openedFromMenu);
            }
            finally
            {
                watchMessages = false;
                Close(designer);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExcelAndMsProjectExportsWriteTheirFiles()
        {
            ProjectDesigner designer = NewProject();
            IProject project = Grid(designer).Project;
            // GetTempFileName creates empty files, which the exports overwrite; finally deletes
            // them.
            string excel = Path.GetTempFileName();
            string msProject = Path.GetTempFileName();
            try
            {
                new ExportToExcelCommand(project, excel).Execute();
                new ExportToMsProjectCommand(project, msProject).Execute();

                // The Excel export is a SpreadsheetML workbook, whose root and cells are in this
                // namespace; one cell must hold the default activity's name.
                XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
                XElement workbook = XElement.Load(excel);
                Assert.Equal(ss + "Workbook", workbook.Name);
                Assert.Contains(workbook.Descendants(ss + "Data"), d => d.Value == "New activity");
                // Only local names are compared for the MS Project file, so its namespace does not
                // matter to the check.
                XElement plan = XElement.Load(msProject);
                Assert.Equal("Project", plan.Name.LocalName);
                Assert.Contains(plan.Descendants(), e => e.Name.LocalName == "Name" && e.Value == "New activity");
            }
            finally
            {
                Close(designer);
                File.Delete(excel);
                File.Delete(msProject);
            }
        }

        [Fact]
        public void MsProjectExportNamesTheInvitationAfterTheInviteeChosenInThePropertiesWindow()
        {
            ProjectDesigner designer = NewProject();
            ProjectControl grid = Grid(designer);
            GroupControl group = (GroupControl)((ItemContainer)grid[0])[0];
            // With the default activity selected, the invitation is added after it, and
            // group[1].Tag is its activity.
            Select(grid, group[0]);
            Click(designer, "_mnuAddInvitation");
            var invitation = (IEmailInvitationActivity)group[1].Tag;
            string folder = Path.Combine(Path.GetTempPath(), "pb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string plan = Path.Combine(folder, "Plan.xml");
            try
            {
                // Without an invitee the sending step keeps its own name.
                new ExportToMsProjectCommand(grid.Project, plan).Execute();
                // TaskNames begins with the project name, here the file name, then the group, the
                // activity, the invitation and its commit step.
                Assert.Equal(new[] { "Plan.xml", "New group", "New activity", invitation.Text, invitation.CommitActivity.Text },
                             TaskNames(plan).Take(5));

                // The properties window is shown before the invitation is selected, so the
                // selection fills its property grid.
                _host.Application.GetMenuItem("mnuShowProperties").PerformClick();
                Select(grid, group[1]);
                PropertyGrid properties = PropertyViewerService.Instance.PropertyViewer.PropertyGrid;
                // GridItems starts from the root, so InviteeRole is found wherever the grid's
                // selection is.
                GridItem inviteeRole = GridItems(properties.SelectedGridItem).Single(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == "InviteeRole");
                var context = (ITypeDescriptorContext)inviteeRole;
                // The converter offers exactly the project's one role, and converting the role's
                // Id back gives the same instance.
                IRole role = Assert.IsAssignableFrom<IRole>(Assert.Single(inviteeRole.PropertyDescriptor.Converter.GetStandardValues(context).Cast<object>()));
                Assert.Same(role, inviteeRole.PropertyDescriptor.Converter.ConvertFrom(context, null, role.Id));
                // The value is set through the descriptor on the grid's instance, just as an edit
                // in the window would set it.
                inviteeRole.PropertyDescriptor.SetValue(context.Instance, role);
                Assert.Same(role, invitation.InviteeRole);

                new ExportToMsProjectCommand(grid.Project, plan).Execute();
                // With an invitee chosen, the sending step is exported as "Send invitation to "
                // followed by the role's text.
                Assert.Contains("Send invitation to " + role.Text, TaskNames(plan));
            }
            finally
            {
                Close(designer);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void QuestionnaireFileChosenInTheSelectorIsAttachedAndOpensInTheQuestionnaireEditor()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The questionnaire is saved to a local file with the questionnaire type's default
            // extension.
            string file = Path.Combine(folder, "Form" + ContentTypeFacade.GetDefaultFileExtension(ContentTypeIds.Questionnaire));
            ProjectDesigner designer = NewProject();
            try
            {
                var questionnaire = new Questionnaire("Form", "Form") { ContentId = new ContentId("Form", ContentTypeIds.Questionnaire) };
                Assert.True(ResourceStore.Save(questionnaire, file, null));
                ProjectControl grid = Grid(designer);
                GroupControl group = (GroupControl)((ItemContainer)grid[0])[0];
                var activity = (CustomInterviewActivityControl)group[0];

                // The questionnaire is taken from a file in the selector, with no server search.
                Select(grid, activity);
                AnswerSelectorWithFile(file);
                Click(designer, "_mnuAttachInterview");
                // Attaching from a file stores the full file path as the interview id's name.
                Assert.Equal(file, activity.CustomInterviewActivity.InterviewId.Name);
                // The answer is arranged again before the second command that shows the selector.
                AnswerSelectorWithFile(file);
                // The combined command adds a new activity at group[1] with the same file
                // attached.
                Click(designer, "_mnuAddActivityAndAttach");
                Assert.Equal(file, ((CustomInterviewActivityControl)group[1]).CustomInterviewActivity.InterviewId.Name);
                Select(grid, activity);

                // The editor is found as the one MDI child that is new after the click.
                Form[] before = _host.Application.GetMainForm().MdiChildren;
                Click(designer, "_mnuEditInterview");
                Form editor = _host.Application.GetMainForm().MdiChildren.Except(before).Single();
                // The editor window must come from the InterviewEditor assembly, with the
                // questionnaire's name in its title.
                Assert.Equal("Zenleza.OC.OCMS.InterviewEditor", editor.GetType().Assembly.GetName().Name);
                Assert.Contains("Form", editor.Text);
                editor.Close();
            }
            finally
            {
                Close(designer);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MenusWorkInTheWindowThatAClosedMaximizedWindowBringsToTheFront()
        {
            Form main = _host.Application.GetMainForm();
            main.Show();
            // Mono brings the first visible window to the front when a maximized one closes, so the
            // windows that other tests left open are hidden meanwhile (and shown again at normal size).
            Form[] others = main.MdiChildren;
            Array.ForEach(others, f => f.Hide());
            ProjectDesigner designer = NewProject();
            // A maximized designer is covered by a new questionnaire, and closing that
            // questionnaire brings the designer back to the front.
            designer.WindowState = FormWindowState.Maximized;
            ToolStripItem newQuestionnaire = _host.Application.GetMenuItem("mnuNewInterview", PlugInFacade.Instance.GetPlugIn("InterviewEditor"));
            newQuestionnaire.PerformClick();
            main.ActiveMdiChild.Close();
            Select(Grid(designer), ((ItemContainer)((ItemContainer)Grid(designer)[0])[0])[0]);
            // Click fails on a disabled entry, so Copy must be enabled in the designer that came
            // back.
            Click(designer, "_mnuCopy");

            // The reverse: the project builder, picked again, closes and the questionnaire comes to the front.
            newQuestionnaire.PerformClick();
            // The questionnaire just opened is the active child.
            var questionnaire = (OCMS.InterviewEditor.Editors.InterviewTreeForm)main.ActiveMdiChild;
            ProjectDesigner other = NewProject();
            // The first designer is activated and then closed, so the questionnaire comes back in
            // front of the second one.
            designer.Activate();
            Close(designer);
            InterviewEditor.InterviewEditorTests.Select(questionnaire, Field<INode>(questionnaire, "_interview").Children[0]);
            // After one of its nodes is selected, the questionnaire's own add menu entry must be
            // enabled.
            Assert.True(Field<ToolStripItem>(questionnaire, "_groupAddMenuItem").Enabled);

            // Another window picked in the Window menu then takes the keys, once the host is idle.
            main.MainMenuStrip.MdiWindowListItem.DropDownItems.Cast<ToolStripItem>().Last().PerformClick();
            // Idle handlers run here, after which the last window-list entry, the second designer,
            // is active and the questionnaire's entry is disabled.
            Application.RaiseIdle(EventArgs.Empty);
            Assert.Same(other, main.ActiveMdiChild);
            Assert.False(Field<ToolStripItem>(questionnaire, "_groupAddMenuItem").Enabled);
            Close(other);
            // The questionnaire is restored to normal size before it closes, and the hidden
            // windows are then shown again.
            questionnaire.WindowState = FormWindowState.Normal;
            questionnaire.Close();
            Array.ForEach(others, f => f.Show());
        }

        [Fact]
        public void OptionsPageKeepsTheLayoutPath()
        {
            // GetTempFileName creates the file, so the page accepts the path as an existing
            // layout.
            string layout = Path.GetTempFileName();
            string before = SettingsFacade.Instance.XsltTemplateLocation;
            // Creates the settings folder again if an earlier host fixture removed it.
            LocationStaticClass.CombinePathForSetting("ProjectBuilderConfig.xml");
            try
            {
                // Persist returns the page's error messages, and an empty list means the path was
                // accepted and saved.
                using (var page = new ConfigurationControl())
                {
                    page.Controls.Find("_txtTemplateLocation", true).Single().Text = layout;
                    Assert.Empty(page.Persist().ErrorMessages);
                }
                // A new SettingsFacade reads the stored settings, which shows the path reached
                // storage and was not only kept in Instance.
                Assert.Equal(layout, new SettingsFacade().XsltTemplateLocation);
            }
            finally
            {
                // The options dialog refuses a layout file that does not exist.
                SettingsFacade.Instance.XsltTemplateLocation = before;
                // The earlier path is restored and saved, so later tests see the original
                // settings.
                SettingsFacade.Instance.SaveSettings();
                File.Delete(layout);
            }
        }

        [Fact]
        public void PropertiesWindowMenusHoldTheDesignersFileAndEditEntries()
        {
            ProjectDesigner designer = NewProject();
            // The properties window is opened before the project properties are shown in it twice.
            _host.Application.GetMenuItem("mnuShowProperties").PerformClick();
            // Each selection hands the same entries to the properties window again.
            designer.ShowProjectProperties();
            designer.ShowProjectProperties();

            // The properties window's private _menuStrip holds the entries that the designer
            // handed over.
            MenuStrip menus = Field<MenuStrip>(PropertyViewerService.Instance.PropertyViewer, "_menuStrip");
            Assert.Equal(new[] { "&File", "&Edit" }, menus.Items.Cast<ToolStripItem>().Select(i => i.Text));
            foreach (ToolStripMenuItem top in menus.Items)
            {
                // Three entries under each of File and Edit, even after two handovers, so the
                // entries are not added twice.
                Assert.Equal(3, top.DropDownItems.Count);
                // Mono paints an entry only in the menu it belongs to.
                Assert.All(top.DropDownItems.Cast<ToolStripItem>(), i => Assert.Same(top.DropDown, i.GetCurrentParent()));
            }
            Close(designer);
        }

        private static ProjectBuilderPlugin PlugIn
        {
            // The plug-in is looked up by name on every use, from the host's plug-in registry.
            get { return (ProjectBuilderPlugin)PlugInFacade.Instance.GetPlugIn("ProjectBuilder"); }
        }

        private ProjectDesigner NewProject()
        {
            // File > New can hold several commands; the project builder's entry is the one with a
            // NewWorkflowCommand.
            ToolStripMenuItem newItem = _host.Application.GetFileNewMenuItem().DropDownItems.OfType<CommandMenuItem>()
                                             .Single(i => i.Command is NewWorkflowCommand);
            return OpenedBy(newItem.PerformClick);
        }

        /// <summary>
        /// The designer that the action opens; the host shows editors as children of its main
        /// window.
        /// </summary>
        private ProjectDesigner OpenedBy(Action open)
        {
            // The designers open before the action are remembered. If before is {A} and after is
            // {A, B}, B is returned, and Single fails if the action opened none or more than one.
            ProjectDesigner[] before = _host.Application.GetMainForm().MdiChildren.OfType<ProjectDesigner>().ToArray();
            open();
            return _host.Application.GetMainForm().MdiChildren.OfType<ProjectDesigner>().Except(before).Single();
        }

        private static ProjectControl Grid(ProjectDesigner designer)
        {
            // A designer holds exactly one ProjectControl, which is the grid every test works on.
            return designer.Controls.OfType<ProjectControl>().Single();
        }

        /// <summary>
        /// The items of a container in list order.
        /// </summary>
        private static List<Item> Items(ItemContainer container)
        {
            // Indexes 0 to Count - 1 are read through the indexer, which gives an empty list for
            // an empty container.
            return Enumerable.Range(0, container.Count).Select(i => container[i]).ToList();
        }

        /// <summary>
        /// Selects the item as a press on it does: the active row first, then the selection.
        /// </summary>
        private static void Select(GroupList grid, Item item)
        {
            grid.ActiveSelection = item;
            grid.SetSelectedItems(item);
        }

        private static void Click(ProjectDesigner designer, string name)
        {
            // Once the main window is shown, the host merges the active designer's menu into its
            // own, so the item is taken from the designer rather than from its menu strip.
            var item = (ToolStripItem)typeof(ProjectDesigner).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)
                                                              .GetValue(designer);
            // The menus above the item open first, as they do for the user, so their handlers
            // set which entries are enabled.
            var owners = new Stack<ToolStripDropDownItem>();
            // Walks from the item up through its owners; for Edit > Add > entry it pushes Add,
            // then Edit, so Edit is popped and opened first.
            for (ToolStripItem owner = item.OwnerItem; owner != null; owner = owner.OwnerItem)
            {
                owners.Push((ToolStripDropDownItem)owner);
            }
            // OnDropDownShow is non-public, so it is invoked by reflection to run each menu's
            // opening handlers without showing the menu.
            MethodInfo opening = typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (ToolStripDropDownItem owner in owners)
            {
                opening.Invoke(owner, new object[] { EventArgs.Empty });
            }
            // A disabled entry fails with its name here, instead of the click below doing nothing.
            Assert.True(item.Enabled, name + " is disabled");
            item.PerformClick();
        }

        /// <summary>
        /// Answers the next resource selector with a file, as Open from file does.
        /// </summary>
        private static void AnswerSelectorWithFile(string file)
        {
            // When the selector appears, the file dialog's answer is arranged first, and then Open
            // from file is pressed.
            WhenShown(f => f is ResourceSelector, d =>
                {
                    WhenFileDialogShown(file);
                    ((Button)d.Controls.Find("_btnOpenFromFile", true).Single()).PerformClick();
                });
        }

        /// <summary>
        /// The project name and the task names of an MS Project export, in file order.
        /// </summary>
        private static IEnumerable<string> TaskNames(string file)
        {
            // All elements named Name are matched by local name in document order, so the project
            // name comes before the tasks.
            return XElement.Load(file).Descendants().Where(e => e.Name.LocalName == "Name").Select(e => e.Value);
        }

        private static IEnumerable<GridItem> GridItems(GridItem item)
        {
            // Climbs to the root, so the search covers the whole grid and not only the selected
            // branch.
            while (item.Parent != null)
            {
                item = item.Parent;
            }
            return GridItemsBelow(item);
        }

        private static IEnumerable<GridItem> GridItemsBelow(GridItem item)
        {
            // Depth first: each item comes before all the items below it.
            yield return item;
            foreach (GridItem child in item.GridItems)
            {
                foreach (GridItem below in GridItemsBelow(child))
                {
                    yield return below;
                }
            }
        }

        private static IEnumerable<ToolStripItem> Flatten(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                // Each entry comes before its drop-down's entries, so nested menu items are found
                // at any depth.
                yield return item;
                var dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    foreach (ToolStripItem child in Flatten(dropDown.DropDownItems))
                    {
                        yield return child;
                    }
                }
            }
        }

        private static string Describe(IProject project)
        {
            // Roles joined with ";", then "|", then the node tree. For example, role R over a node
            // of type A with id 1 holding a childless B with id 2 gives R|A:1(B:2()).
            return string.Join(";", project.GetRoles().Select(r => r.Text)) + "|" + Describe(project.Children);
        }

        private static string Describe(IEnumerable<INode> nodes)
        {
            // Every node is written as type name, Id and its children in parentheses, and siblings
            // are joined with ",".
            return string.Join(",", nodes.Select(n => n.GetType().Name + ":" + n.Id + "(" + Describe(n.Children) + ")"));
        }

        private static void Close(ProjectDesigner designer)
        {
            // Clearing the dirty flag first lets the designer close without asking to save.
            designer.SetDirtyState(false);
            designer.Close();
        }
    }
}
