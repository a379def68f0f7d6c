using System;
using System.Collections.Generic;
using System.ComponentModel;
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
        private readonly HostFixture _host;

        public InterviewEditorTests(HostFixture host)
        {
            _host = host;
            _host.Application.GetMainForm().Show();
        }

        private static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
            Application.DoEvents();
        }


        private IPlugin PlugIn
        {
            get { return PlugInFacade.Instance.GetPlugIn("InterviewEditor"); }
        }

        private InterviewTreeForm NewQuestionnaire()
        {
            _host.Application.GetMenuItem("mnuNewInterview", PlugIn).PerformClick();
            Application.DoEvents();
            return _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
        }

        private static IQuestionnaire Questionnaire(InterviewTreeForm editor)
        {
            return Field<IQuestionnaire>(editor, "_interview");
        }

        internal static void Select(InterviewTreeForm editor, INode node)
        {
            editor.GetType().GetProperty("SelectedNode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, node);
            Application.DoEvents();
        }

        internal static void AddElement(InterviewTreeForm editor, Type type)
        {
            string addMenu = Field<ToolStripItem>(editor, "_groupAddMenuItem").Name;
            IDictionary<object, IInterviewNodeTypeSpecifier> menuMap = Field<IDictionary<object, IInterviewNodeTypeSpecifier>>(editor, "_menuMap");
            ((ToolStripItem)menuMap.First(m => m.Value.Type == type && ((ToolStripItem)m.Key).OwnerItem != null && ((ToolStripItem)m.Key).OwnerItem.Name == addMenu).Key).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void NewQuestionnaireHasOnePageWithAHeader()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IPage page = Assert.IsAssignableFrom<IPage>(Assert.Single(Questionnaire(editor).Children));
            Assert.IsAssignableFrom<IHeaderElement>(Assert.Single(page.Children));
        }

        [Fact]
        public void EditingAddsNodesSetsPropertiesUndoesAndPastes()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IQuestionnaire questionnaire = Questionnaire(editor);
            IPage page = (IPage)questionnaire.Children[0];

            Select(editor, questionnaire);
            Field<ToolStripItem>(editor, "_addPageMenuItem").PerformClick();
            Select(editor, page);
            Field<ToolStripItem>(editor, "_addGroupMenuItem").PerformClick();
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.TextBoxElement));
            Select(editor, page);
            AddElement(editor, typeof(Zenleza.OC.Design.Interview.Business.RadioButtonElement));
            Assert.Equal(2, questionnaire.Children.Count);
            Assert.Equal(4, page.Children.Count);

            INode textBox = page.Children.OfType<ITextBoxElement>().Single();
            Select(editor, textBox);
            object shown = PropertyViewerService.Instance.PropertyViewer.PropertyGrid.SelectedObject;
            TypeDescriptor.GetProperties(shown)["Text"].SetValue(shown, "Your name");
            Assert.Equal("Your name", textBox.Text);

            Field<ToolStripItem>(editor, "_mnuEditUndo").PerformClick();
            Assert.NotEqual("Your name", textBox.Text);
            Field<ToolStripItem>(editor, "_mnuEditRedo").PerformClick();
            Assert.Equal("Your name", textBox.Text);

            Call(editor, "DoCopy");
            Select(editor, page);
            Call(editor, "DoPaste");
            Assert.Equal(2, page.Children.OfType<ITextBoxElement>().Count());
        }

        [Fact]
        public void QuestionnaireSavedToAFileOpensAgainThroughOpenAndTheRecentList()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            IQuestionnaire questionnaire = Questionnaire(editor);
            questionnaire.Text = "Saved survey";
            string file = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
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

                RecentInfoItem recent = RecentInfoContainer.GetRecentInfoItems(PlugIn.GetType().Assembly.GetName().Name).First();
                Assert.Equal(file, recent.Location);
                ((IEditorPlugin)PlugIn).CreateOpenRecentCommand(recent).Execute();
                Application.DoEvents();
                IQuestionnaire reopened = Questionnaire(_host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last());

                WhenShown(f => f is InterviewSelector, d =>
                    {
                        WhenFileDialogShown(file);
                        ((Button)d.Controls.Find("_btnOpenFromFile", true).Single()).PerformClick();
                    });
                _host.Application.GetMenuItem("mnuOpenInterview", PlugIn).PerformClick();
                Application.DoEvents();
                IQuestionnaire opened = Questionnaire(_host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last());

                foreach (IQuestionnaire loaded in new[] { reopened, opened })
                {
                    Assert.NotSame(questionnaire, loaded);
                    Assert.Equal("Saved survey", loaded.Text);
                    Assert.Equal(questionnaire.Children[0].Children[0].Id, loaded.Children[0].Children[0].Id);
                }
                Assert.NotSame(reopened, opened);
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

            Call(editor, "mnuEditLayout_Click", null, EventArgs.Empty);
            Control layout = Assert.IsType<GraphicalLayoutEditor>(Field<Dictionary<INode, Control>>(editor, "_layoutEditorCache")[page]);
            Assert.True(ShowLayoutEditorCommand.Instance.Window.ContainsControl(layout));

            Call(editor, "mnuEditScript_Click", null, EventArgs.Empty);
            Control script = Field<IDictionary<IPage, Control>>(editor, "_scriptEditors")[page];
            Assert.True(ShowScriptEditorCommand.Instance.Window.ContainsControl(script));

            // A questionnaire with a free-layout page opens with the text layout editor, whose
            // source goes back to the page's BuildTable when it is checked on save.
            page.IsFreeLayout = true;
            new ShowInterviewEditorCommand(Questionnaire(editor)).Execute();
            InterviewTreeForm free = _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
            Assert.NotSame(editor, free);
            Select(free, page);
            Call(free, "mnuEditLayout_Click", null, EventArgs.Empty);
            TextLayoutControl text = Assert.IsType<TextLayoutControl>(Field<Dictionary<INode, Control>>(free, "_layoutEditorCache")[page]);
            Assert.True(ShowLayoutEditorCommand.Instance.Window.ContainsControl(text));
            Field<RichTextBox>(text, "BuildTableText").Text = "<table><tr/></table>";
            Call(free, "CheckValidateXml");
            Assert.Equal("<table><tr/></table>", page.BuildTable);
        }

        [Fact]
        public void StylesToolbarListsTheClassesOfTheStyleSheet()
        {
            string css = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N") + ".css");
            File.WriteAllText(css, "/* site */\n.OC_title { color: red; }\n/** Small print **/ p.OC_note { font-size: 8pt; }\n.plain { }\n");
            try
            {
                ComboBox combo = Field<ComboBox>(ToolbarsFacade.Instance.StylesToolbar, "_styleCombo");
                combo.Text = css;
                Call(ToolbarsFacade.Instance.StylesToolbar, "LoadStylesheet", css);
                Assert.Equal(new[] { "note", "title" }, StylesFacade.Instance.Styles.Cast<Style>().Select(s => s.Name).OrderBy(s => s));
            }
            finally
            {
                File.Delete(css);
            }
        }

        [Fact]
        public void OptionsPageSavesTheEditorSettings()
        {
            Control page = ((IConfigurablePlugin)PlugIn).GetConfigurationEditor();
            SettingsFacade.Instance.UndoLevels = 7;
            Assert.Empty(((Zenleza.OC.Design.Common.LegacyFramework.IPersistableControl)page).Persist().ErrorMessages);
            Assert.Contains("7", File.ReadAllText(Zenleza.OC.OCMS.Plugins.LocationStaticClass.CombinePathForSetting("InterviewEditorConfig.xml")));
        }
    }
}
