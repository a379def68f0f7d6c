using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Example
{
    /// <summary>
    /// The engine host's part: reads a project, runs it in a context of the process engine and
    /// works its activities until the project is done, answering the questionnaire of an
    /// activity that has one.
    /// </summary>
    internal static class EngineWalk
    {
        public static void Run(string samples, TextWriter output)
        {
            UseResourceDirectory(samples);
            var document = new XmlDocument();
            document.Load(Path.Combine(samples, "project.xml"));
            Project project = new XmlProjectReader().Load(document);

            using (IOcExecutionContext context = OCServer.Instance.CreateContext())
            {
                // A host's project store binds each project it hands out to the request's context.
                foreach (IItemBase item in project.Subtree())
                    item.AttachExecutionContext(context);

                project.StartProject();
                output.WriteLine("Project '{0}' started", project.Name);
                while (!project.Done)
                {
                    List<IItemBase> visible = project.GetVisibleActivityActivities().ToList();
                    List<IItemBase> available = visible.Where(a => a.CanStartInterview).ToList();
                    output.WriteLine("  available: {0}; waiting: {1}", Names(available), Names(visible.Except(available)));
                    if (available.Count == 0)
                        break;

                    IItemBase activity = available[0];
                    if (string.IsNullOrEmpty(activity.PlanningRef))
                    {
                        activity.StartInterview();
                        activity.Close();
                        output.WriteLine("  closed '{0}'", activity.Name);
                    }
                    else if (AnswerFirstPage(activity, samples, output) != -1)
                    {
                        break;
                    }
                }

                output.WriteLine("Project done: {0}; purposes: {1}; variables: {2}", project.Done,
                    string.Join(", ", project.ProjectPurposes.Cast<IPurpose>().Where(p => p.Active).Select(p => p.Name)),
                    string.Join(", ", project.Variables.Select(v => v.Key + "=" + v.Value)));
            }
            OCServer.Instance.Shutdown();
        }

        /// <summary>
        /// Shows the first page of the activity's questionnaire and posts the sample answers to
        /// it, as the front end does; returns the next page number (-1 once the interview ends).
        /// </summary>
        private static int AnswerFirstPage(IItemBase activity, string samples, TextWriter output)
        {
            XmlNode page = activity.GetInterviewPage(0, false);
            output.WriteLine("  '{0}' asks on page {1}:", activity.Name, page.Attributes["PageNo"].Value);
            foreach (XmlElement question in page.SelectNodes("Question"))
                output.WriteLine("    {0} ({1})", question.GetAttribute("Key"), question.GetAttribute("Kind"));

            int next = activity.SetInterviewAnswers(File.ReadAllText(Path.Combine(samples, "answers.xml")));
            output.WriteLine("  answered '{0}': next page {1}, status {2}", activity.Name, next, activity.Status);
            return next;
        }

        /// <summary>
        /// The engine's questionnaire manager serves "Questionnaires/NAME.xml" from the resource
        /// folder that the machine registry names, as on an installed server. Under Mono the
        /// machine registry is kept beside the program unless MONO_REGISTRY_PATH names a place.
        /// </summary>
        private static void UseResourceDirectory(string samples)
        {
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Zenleza\OC\Common"))
                key.SetValue("RessourceDir", samples);
        }

        private static string Names(IEnumerable<IItemBase> items)
        {
            string names = string.Join(", ", items.Select(i => i.Name));
            return names.Length == 0 ? "none" : names;
        }
    }
}
