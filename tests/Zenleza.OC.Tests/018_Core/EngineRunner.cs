using System;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;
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
        /// OnStart handler of an activity; returns the compile result and the activity's text afterwards.
        /// </summary>
        public string[] RunScript(string scriptName)
        {
            using (IOcExecutionContext context = OCServer.Instance.CreateContext())
            {
                CompileResult compiled = context.Services.GetService<IScriptFacade>().Compile(new[] { new ScriptIdentifier(scriptName) }).Single();

                Project project = XmlProjectRoundTripTests.CreateProject(context);
                var phase = (IItemBase)project.Children.Single();
                IItemBase activity = ((IItemBase)phase.Children.Single()).Children.Cast<IItemBase>().First();
                activity.Scripts.Add(new ScriptReferenceUncompiled(scriptName, false));

                project.StartProject();
                activity.StartInterview();
                return new[] { compiled.Success + " " + compiled.Message, activity.Text };
            }
        }

        /// <summary>
        /// Serves the questionnaire from the resource directory, as the engine's questionnaire
        /// manager does when the registry names one (Mono's machine registry is kept in this
        /// domain's folder), runs it as the interview of the first activity and answers its first
        /// page. Returns the first page, the next page number, the first page again and the
        /// project variable named like the first question. With <paramref name="reset"/> the
        /// activity is reset before its first page is read again.
        /// </summary>
        public string[] RunQuestionnaire(string name, string questionnaireXml, string answers, bool reset = false)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            string resources = Path.Combine(root, "res");
            Directory.CreateDirectory(Path.Combine(resources, "Questionnaires"));
            File.WriteAllText(Path.Combine(resources, "Questionnaires", name + ".xml"), questionnaireXml);
            string registryPath = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Zenleza\OC\Common"))
                    key.SetValue("RessourceDir", resources);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registryPath);
            }

            using (IOcExecutionContext context = OCServer.Instance.CreateContext())
            {
                Project project = XmlProjectRoundTripTests.CreateProject(context);
                var phase = (IItemBase)project.Children.Single();
                var activity = (ItemBase)((IItemBase)phase.Children.Single()).Children.Cast<IItemBase>().First();
                activity.PlanningRef = "Questionnaire: " + name;

                project.StartProject();
                XmlNode page = activity.GetInterviewPage(0, false);
                int next = activity.SetInterviewAnswers(answers);
                if (reset)
                    activity.Reset();
                return new[] { page.OuterXml, next.ToString(), activity.GetInterviewPage(0, true).OuterXml, project.Variables["Applicant"] };
            }
        }

        private static string Name(IItemBase item)
        {
            return item == null ? "(none)" : item.Name;
        }
    }
}
