/*
 * Exports a workflow fixture project in two ways and reads the written files back with LINQ to
 * XML. ExcelExportBuilder first builds a data element, then TransformXsltExcel writes a workbook
 * through the shipped XSLT layout. ProjectExportBuilder writes a plan in BuildProject alone. The
 * plan tests check that the activity texts appear as tasks, that a transaction's duration equals
 * that of its longest group, and that an activity starts after its latest predecessor.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xunit;
using Zenleza.OC.Design.Interview.Business.Conversion.Exporter;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class ExportTests
    {
        /// <summary>
        /// The Excel layout that the project builder ships (011 Layouts/ExcelConverter.xslt).
        /// </summary>
        private static string ExcelLayoutPath
        {
            get
            {
                // The layout is found by going five folders up from the test binaries into the
                // project builder's source tree. Moving the build output folder changes where this
                // path points.
                var binFolder = Path.GetDirectoryName(typeof(ExportTests).Assembly.Location);
                return Path.GetFullPath(Path.Combine(binFolder, "..", "..", "..", "..", "..",
                    "011_ZenlezaOCOCMSProjectBuilder", "src", "Layouts", "ExcelConverter.xslt"));
            }
        }

        [Fact]
        public void A_project_is_exported_to_an_Excel_workbook()
        {
            var project = WorkflowFixtures.CreateProject("ExcelExport");
            var file = Path.Combine(QuestionnaireFixtures.NewFolder(), "Application.xml");
            // ExportFileName is where the transform writes the workbook; BuildProject only returns
            // the data.
            var builder = new ExcelExportBuilder { ExportFileName = file, Author = "Tester" };

            XElement data = builder.BuildProject(project);
            // The reader is disposed as soon as the transform finishes.
            using (var layout = XmlReader.Create(ExcelLayoutPath))
            {
                builder.TransformXsltExcel(data, layout);
            }

            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            var workbook = XDocument.Load(file);
            Assert.Equal(ss + "Workbook", workbook.Root.Name);
            // The text of every Data cell in the workbook.
            var cells = workbook.Descendants(ss + "Data").Select(d => d.Value).ToList();
            Assert.Contains("Fill in the form", cells);
            Assert.Contains("Submit", cells);
        }

        [Fact]
        public void A_project_is_exported_to_an_MS_Project_plan()
        {
            var project = WorkflowFixtures.CreateProject("ProjectExport");
            var file = Path.Combine(QuestionnaireFixtures.NewFolder(), "Application.xml");

            // Unlike the workbook builder, this builder writes the file itself during
            // BuildProject.
            new ProjectExportBuilder { ExportFileName = file }.BuildProject(project);

            XNamespace ns = "http://schemas.microsoft.com/project";
            var plan = XDocument.Load(file);
            // The (string) cast yields null for a task without a Name element instead of throwing.
            var tasks = plan.Root.Element(ns + "Tasks").Elements(ns + "Task").Select(t => (string)t.Element(ns + "Name")).ToList();
            Assert.Contains("Application", tasks);
            Assert.Contains("Filling in", tasks);
            Assert.Contains("Fill in the form", tasks);
            Assert.Contains("Submit", tasks);
            // The Applicant resource must appear exactly once, not once per activity that uses it.
            Assert.Single(plan.Root.Element(ns + "Resources").Elements(ns + "Resource").Where(r => (string)r.Element(ns + "Name") == "Applicant"));
        }

        [Fact]
        public void The_transaction_task_of_an_MS_Project_plan_spans_its_longest_group()
        {
            var project = WorkflowFixtures.CreateProject("LongestGroup");
            // The project's first child is the transaction, and its first child is a
            // WorkflowGroup.
            var transaction = (Transaction)project.Children[0];
            var review = new InterviewActivity("Review") { Text = "Review" };
            ((WorkflowGroup)transaction.Children[0]).Add(review);
            // Chaining Review after Submit makes the first group longer than the empty Archiving
            // group added next.
            review.AddPredecessor((IWorkflowItem)project.Preorder.First(n => n.Id == "Submit"));
            transaction.Add(new WorkflowGroup("Group2") { Text = "Archiving" });
            var file = Path.Combine(QuestionnaireFixtures.NewFolder(), "Application.xml");

            new ProjectExportBuilder { ExportFileName = file }.BuildProject(project);

            var tasks = PlanTasks(file);
            // The transaction task, Application, must take the duration of the longer group,
            // Filling in.
            Assert.Equal(tasks["Filling in"].Element(PlanNs + "Duration").Value, tasks["Application"].Element(PlanNs + "Duration").Value);
        }

        [Fact]
        public void An_activity_of_an_MS_Project_plan_starts_after_its_latest_predecessor()
        {
            var project = WorkflowFixtures.CreateProject("LatestPredecessor");
            var review = new InterviewActivity("Review") { Text = "Review" };
            ((WorkflowGroup)project.Children[0].Children[0]).Add(review);
            // Two predecessors, so Review must wait for the later one, Submit.
            review.AddPredecessor((IWorkflowItem)project.Preorder.First(n => n.Id == "FillIn"));
            review.AddPredecessor((IWorkflowItem)project.Preorder.First(n => n.Id == "Submit"));
            var file = Path.Combine(QuestionnaireFixtures.NewFolder(), "Application.xml");

            new ProjectExportBuilder { ExportFileName = file }.BuildProject(project);

            var tasks = PlanTasks(file);
            // The ordinal comparison relies on the Start texts having a format whose character
            // order follows time order.
            Assert.True(string.CompareOrdinal(tasks["Review"].Element(PlanNs + "Start").Value, tasks["Submit"].Element(PlanNs + "Start").Value) > 0);
        }

        /// <summary>
        /// Static readonly, so it is set before any test reads it, even though it is declared after
        /// the tests.
        /// </summary>
        private static readonly XNamespace PlanNs = "http://schemas.microsoft.com/project";

        /// <summary>
        /// The named tasks of a plan, by name; the root task has none.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, XElement> PlanTasks(string file)
        {
            // Tasks with a missing or empty Name, such as the root task, are skipped. ToDictionary
            // throws if two tasks share a name.
            return XDocument.Load(file).Root.Element(PlanNs + "Tasks").Elements(PlanNs + "Task")
                .Where(t => t.Element(PlanNs + "Name") != null && t.Element(PlanNs + "Name").Value != "")
                .ToDictionary(t => t.Element(PlanNs + "Name").Value);
        }
    }
}
