using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.Tests.Host;

namespace Zenleza.OC.Tests.InterviewEditor
{
    /// <summary>
    /// The questionnaire editor as the designer loads it: File > New > Questionnaire opens the
    /// tree editor, and each job runs through the editor's menus.
    /// </summary>
    public class InterviewEditorTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public InterviewEditorTests(HostFixture host)
        {
            _host = host;
            _host.Application.GetMainForm().Show();
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static void Shot(string name)
        {
            System.Diagnostics.Process.Start("import", "-window root /tmp/ie/" + name + ".png").WaitForExit();
        }

        private InterviewTreeForm NewQuestionnaire()
        {
            _host.Application.GetMenuItem("mnuNewInterview", PlugInFacade.Instance.GetPlugIn("InterviewEditor")).PerformClick();
            Application.DoEvents();
            return _host.Application.GetMainForm().MdiChildren.OfType<InterviewTreeForm>().Last();
        }

        [Fact]
        public void NewQuestionnaireHasOnePageWithAHeader()
        {
            InterviewTreeForm editor = NewQuestionnaire();
            Shot("new");
            IQuestionnaire questionnaire = Field<IQuestionnaire>(editor, "_interview");
            IPage page = Assert.IsAssignableFrom<IPage>(Assert.Single(questionnaire.Children));
            Assert.IsAssignableFrom<IHeaderElement>(Assert.Single(page.Children));
        }
    }
}
