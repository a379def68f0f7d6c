using System;
using System.Linq;
using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Tests.Core
{
    /// <summary>
    /// The engine work of the tests, run inside a <see cref="CoreServerDomain"/> on a context of
    /// the process engine (dummy security provider). Results come back as text.
    /// </summary>
    public class EngineRunner : MarshalByRefObject
    {
        /// <summary>
        /// Starts the project, works the first activity through its action and follows the
        /// next-activity answers as the purpose of the second one changes.
        /// </summary>
        public string[] RunProject()
        {
            using (IOcExecutionContext context = OCServer.Instance.CreateContext())
            {
                Project project = XmlProjectRoundTripTests.CreateProject(context);
                var urgent = (Purpose)project.ProjectPurposes["Urgent"];

                project.StartProject();
                IItemBase first = project.GetNextActivity();
                string firstName = Name(first);
                bool reviewBlocked = first.Parent.Children.Cast<IItemBase>().Last().CanStart;

                first.StartInterview();
                ((IItemBase)first.Children.Cast<IItemBase>().Single()).Close();
                string afterClose = Name(project.GetNextActivity());

                urgent.Add();
                IItemBase next = project.GetNextActivity();
                return new[] { firstName, reviewBlocked.ToString(), first.Status.ToString(), afterClose, Name(next), next.CanStart.ToString() };
            }
        }

        /// <summary>
        /// Compiles the named script through the context's script facade and runs it as the
        /// OnStart handler of an activity; returns the activity's text afterwards.
        /// </summary>
        public string RunScript(string scriptName)
        {
            using (IOcExecutionContext context = OCServer.Instance.CreateContext())
            {
                context.Services.GetService<IScriptFacade>().GetScript(scriptName, true);

                Project project = XmlProjectRoundTripTests.CreateProject(context);
                var phase = (IItemBase)project.Children.Single();
                IItemBase activity = ((IItemBase)phase.Children.Single()).Children.Cast<IItemBase>().First();
                activity.Scripts.Add(new ScriptReferenceUncompiled(scriptName, false));

                project.StartProject();
                activity.StartInterview();
                return activity.Text;
            }
        }

        private static string Name(IItemBase item)
        {
            return item == null ? "(none)" : item.Name;
        }
    }
}
