/*
 * Builds a questionnaire with one page, Page0. The page holds the TextBox Name at index 0 and the
 * group Delivery at index 1, and the group holds the drop-down Size with options S and L. The
 * order matters: the page is placed before its elements are made, and the group before the
 * drop-down, because each element takes its positioner from its container's layout element.
 * NewFolder gives each caller its own empty temp folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Tests.DesignInterview
{
    /// <summary>
    /// Builds questionnaires the way the editor's commands do: a page added to the questionnaire,
    /// elements laid out by the page's (or group's) positioner.
    /// </summary>
    internal static class QuestionnaireFixtures
    {
        public static Questionnaire CreateQuestionnaire(string id)
        {
            var questionnaire = new Questionnaire(id, "Order form");
            // The ContentId takes the same id, so server lookups by that name find the
            // questionnaire.
            questionnaire.ContentId = new ContentId(id, ContentTypeIds.Questionnaire);

            var page = new Page("Page0", "Customer");
            new AddItemsCommand(page, questionnaire, 0, true).Execute();
            // The editor hosts the page's layout in its design surface; the commands place the
            // element layouts in that container.
            new Container().Add((IComponent)page.CoreLayoutElement);

            // One default layout is shared by every element built here.
            var layout = DefaultLayoutStore.GetDefault();
            var name = new TextBoxElement("Name", "Your name", Positioner(page), layout);
            // Variable names are set only after the element has been added, giving CustomerName
            // here and CustomerSize for the drop-down.
            new AddItemsCommand(name, page, 0, true).Execute();
            ((IInputElement)name).VariableName = "CustomerName";

            var group = new Group("Delivery", "Delivery", Positioner(page), layout);
            new AddItemsCommand(group, page, 1, true).Execute();

            // The positioner comes from the group, which was placed on the page just before.
            var size = new DropDownElement("Size", "Size", Positioner(group), layout, false);
            size.Children.Add(new Option("S", "Small"));
            size.Children.Add(new Option("L", "Large"));
            new AddItemsCommand(size, group, 0, true).Execute();
            ((IInputElement)size).VariableName = "CustomerSize";
            return questionnaire;
        }

        /// <summary>
        /// The cast throws if the container is not an ILayoutableContainer.
        /// </summary>
        public static ILayoutPositioner Positioner(object container)
        {
            return ((ILayoutableContainer)container).CoreLayoutElement.GetLayoutPositioner();
        }

        public static string NewFolder()
        {
            // The GUID makes the name unique per call. The folder is not deleted here, so it stays
            // behind after the tests.
            var folder = Path.Combine(Path.GetTempPath(), "ocms-009-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
