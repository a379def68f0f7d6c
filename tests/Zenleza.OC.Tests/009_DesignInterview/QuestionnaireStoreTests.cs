/*
 * Round-trip tests for questionnaires. Each test builds a questionnaire with
 * QuestionnaireFixtures, saves it with ResourceStore.Save to a path in a new folder, reads it back
 * with ResourceStore.GetQuestionnaire and compares the parts under test. Whole-tree equality goes
 * through Describe, which turns the preorder walk into one string per node, so type, id, text,
 * parent and order must all match. The drop-down test never writes a file: it checks only the
 * custom-properties text that ConvertToBackendObject produces.
 */
using System.IO;
using System.Linq;
using Xunit;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class QuestionnaireStoreTests
    {
        [Fact]
        public void A_questionnaire_saved_to_a_file_opens_again_the_same()
        {
            var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("OrderForm");
            var path = Path.Combine(QuestionnaireFixtures.NewFolder(), "OrderForm.ocqx");

            // Asserting Save's result first means a failed write is reported here rather than as a
            // load failure on the next line.
            Assert.True(ResourceStore.Save(questionnaire, path, null));
            IQuestionnaire reopened = ResourceStore.GetQuestionnaire(path);

            Assert.Equal(Describe(questionnaire), Describe(reopened));
            // Describe does not cover element fields such as VariableName, so one input element is
            // checked on its own. The fixture must give the element with id "Size" the variable
            // "CustomerSize".
            var size = (IInputElement)((INode)reopened).Preorder.First(n => n.Id == "Size");
            Assert.Equal("CustomerSize", size.VariableName);
        }

        [Fact]
        public void A_number_label_keeps_its_format_when_saved_and_opened()
        {
            var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("OrderForm");
            var page = questionnaire.Children[0];
            var label = new LabelElement("Total", "Total", QuestionnaireFixtures.Positioner(page), DefaultLayoutStore.GetDefault());
            // The label joins the page through AddItemsCommand before its format fields are set.
            // The saved file therefore has to carry values that were changed after the element was
            // added.
            new AddItemsCommand(label, page, 0, true).Execute();
            label.ElementType = LabelElementTypeChoices.Integer;
            label.DisplayMode = DisplayModeChoices.GetFromProjectVariable;
            label.IsThousandSeparator = false;
            label.DecimalDigit = 2;
            var path = Path.Combine(QuestionnaireFixtures.NewFolder(), "OrderForm.ocqx");

            Assert.True(ResourceStore.Save(questionnaire, path, null));
            // Single() also fails if the reopened tree holds no label or more than one label.
            var reopened = ((INode)ResourceStore.GetQuestionnaire(path)).Preorder.OfType<ILabelElement>().Single();

            Assert.False(reopened.IsThousandSeparator);
            Assert.Equal(2, reopened.DecimalDigit);
        }

        [Fact]
        public void A_drop_down_with_a_disabled_default_keeps_it_disabled_when_saved()
        {
            var page = QuestionnaireFixtures.CreateQuestionnaire("OrderForm").Children[0];
            var stored = new QuestionCustomProperties();
            stored.Default.Enabled = false;
            stored.Default.Text = "Pick a size";
            var question = new QuestionnaireQuestion { Name = "Colour", Text = "Colour", Type = "Symbolic", CustomProperties = stored.ToString() };
            var dropDown = new DropDownElement(question, QuestionnaireFixtures.Positioner(page), DefaultLayoutStore.GetDefault());
            new AddItemsCommand(dropDown, page, 0, true).Execute();

            // Parses the custom-properties string that the element writes into its backend
            // question. This is the same form as the stored.ToString() value used to build the
            // question.
            var saved = new QuestionCustomProperties(((QuestionnaireQuestion)dropDown.ConvertToBackendObject()).CustomProperties);

            Assert.False(saved.Default.Enabled);
        }

        private static string[] Describe(IQuestionnaire questionnaire)
        {
            // A root node yields "TypeName:Id:Text:" with an empty last part, because its Parent
            // is null. The array keeps preorder, so moved or reordered nodes also make the two
            // arrays differ.
            return ((INode)questionnaire).Preorder
                .Select(node => node.GetType().Name + ":" + node.Id + ":" + node.Text + ":" + (node.Parent == null ? "" : node.Parent.Id))
                .ToArray();
        }
    }
}
