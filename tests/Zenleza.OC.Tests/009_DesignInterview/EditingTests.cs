/*
 * Checks the interview designer's editing on questionnaires built by QuestionnaireFixtures: undo
 * and redo through CommandStack, copying and pasting through NodeSerializer, cloning with
 * NodeCloner, and converting elements with ConvertElementCommand and
 * QuestionnaireFactory.CreateFrom. Each test builds its own questionnaire under its own name, and
 * most of them work on its first page, finding elements by Id in the page's preorder walk.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Tests.DesignInterview
{
    public class EditingTests
    {
        [Fact]
        public void A_value_change_and_an_element_move_are_undone_and_redone()
        {
            var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("Undo");
            INode page = questionnaire.Children[0];
            INode name = page.Preorder.First(n => n.Id == "Name");
            INode group = page.Preorder.First(n => n.Id == "Delivery");
            // Execute applies a command and records it, so the stack can undo the latest command
            // first.
            var stack = new CommandStack();

            stack.Execute(new SetValueCommand(name, "Full name", "Text"));
            // Moves the Name element into the Delivery group.
            stack.Execute(new MoveItemsCommand(name, group, page, false));
            Assert.Same(group, name.Parent);
            Assert.Equal("Full name", name.Text);

            // Undo goes in reverse order: first the move, which must put Name back at index 0 of
            // the page, then the text change.
            stack.Undo();
            Assert.Same(page, name.Parent);
            Assert.Equal(0, page.Children.IndexOf(name));
            stack.Undo();
            // "Your name" is the text the fixture gives the Name element.
            Assert.Equal("Your name", name.Text);

            // The two redos replay both commands in their first order.
            stack.Redo();
            stack.Redo();
            Assert.Equal("Full name", name.Text);
            Assert.Same(group, name.Parent);
        }

        [Fact]
        public void Copied_nodes_are_pasted_as_new_nodes_with_their_children()
        {
            var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("Paste");
            INode page = questionnaire.Children[0];
            INode group = page.Preorder.First(n => n.Id == "Delivery");
            var serializer = new NodeSerializer();

            var stream = serializer.Serialize(new NodeCollection { group });
            stream.Position = 0;
            // The collection is read back from the start of the stream, giving new nodes that are
            // not the original group.
            NodeCollection copies = serializer.DeSerializeCollection(stream);
            // Pasting at index Count puts the copy after the page's last child, which is where the
            // test looks for it.
            new PasteNodesCommand(copies, page, page.Children.Count).Execute();

            INode pasted = page.Children[page.Children.Count - 1];
            Assert.NotSame(group, pasted);
            Assert.Same(page, pasted.Parent);
            // The pasted group must hold exactly one drop-down, whose options keep the ids S and
            // L.
            var options = ((INode)pasted.Preorder.OfType<IDropDownElement>().Single()).Children.Select(o => o.Id);
            Assert.Equal(new[] { "S", "L" }, options);
            // Two drop-downs in the page means the original stayed where it was and the copy was
            // added beside it.
            Assert.Equal(2, page.Preorder.Count(n => n is IDropDownElement));
        }

        [Fact]
        public void A_serialized_node_is_read_back_from_the_returned_stream()
        {
            INode page = QuestionnaireFixtures.CreateQuestionnaire("Clone").Children[0];
            INode name = page.Preorder.First(n => n.Id == "Name");
            var serializer = new NodeSerializer();

            // Serialize's stream goes straight into DeSerializeNode with no reset of its position.
            INode copy = serializer.DeSerializeNode(serializer.Serialize(name));

            Assert.NotSame(name, copy);
            Assert.Equal("Name", copy.Id);
        }

        [Fact]
        public void A_copied_questionnaire_keeps_its_last_user_but_its_data_holds_no_password()
        {
            var questionnaire = QuestionnaireFixtures.CreateQuestionnaire("Credentials");
            // The password is a marker string that the test then looks for in the serialized
            // bytes.
            questionnaire.LastCredentials = new Credentials("designer", "Secret-Word", "", false, false);

            // The result is cast to MemoryStream so that ToArray can give all of its bytes.
            var data = (MemoryStream)new NodeSerializer().Serialize(questionnaire);
            var copy = (Questionnaire)NodeCloner.Clone(questionnaire);

            // The serialized data must not hold the password, while the clone still keeps the user
            // name.
            Assert.DoesNotContain("Secret-Word", Encoding.UTF8.GetString(data.ToArray()));
            Assert.Equal("designer", copy.LastCredentials.UserName);
        }

        [Fact]
        public void A_cloned_private_variable_stays_private()
        {
            INode page = QuestionnaireFixtures.CreateQuestionnaire("Private").Children[0];
            var variable = new VariableElement("Limit", "Limit", QuestionnaireFixtures.Positioner(page), DefaultLayoutStore.GetDefault());
            // Private is set away from its default, so the assertion shows that the clone copies
            // it.
            variable.Private = true;

            Assert.True(((IVariableElement)NodeCloner.Clone(variable)).Private);
        }

        [Fact]
        public void A_drop_down_converted_from_one_without_options_gets_two()
        {
            INode page = QuestionnaireFixtures.CreateQuestionnaire("Convert").Children[0];
            var empty = new DropDownElement("Colour", "Colour", QuestionnaireFixtures.Positioner(page), DefaultLayoutStore.GetDefault(), false);
            // A drop-down with no options is added as the page's first child.
            new AddItemsCommand(empty, page, 0, true).Execute();

            // Converting to its own type must still fill in options.
            new ConvertElementCommand(empty, typeof(DropDownElement), DefaultLayoutStore.GetDefault()).Execute();

            // The test expects two options after the conversion.
            Assert.Equal(2, page.Children[0].Children.Count);
        }

        [Fact]
        public void An_element_converted_to_its_own_type_keeps_its_settings()
        {
            INode page = QuestionnaireFixtures.CreateQuestionnaire("Copy").Children[0];
            var label = new LabelElement("Total", "Total", QuestionnaireFixtures.Positioner(page), DefaultLayoutStore.GetDefault());
            label.CustomFormat = "#,##0.00";
            var variable = new VariableElement("Limit", "Limit", QuestionnaireFixtures.Positioner(page), DefaultLayoutStore.GetDefault());
            variable.DefaultValue = "100";
            variable.Private = true;
            var dropDown = new DynamicDropDownElement("City", "City", QuestionnaireFixtures.Positioner(page), DefaultLayoutStore.GetDefault());
            dropDown.DataSource.Add(new DataItemProperty("Output::City"));

            // CreateFrom with the element's own type must copy its settings.
            var labelCopy = (ILabelElement)QuestionnaireFactory.Instance.CreateFrom(label, typeof(LabelElement));
            var variableCopy = (IVariableElement)QuestionnaireFactory.Instance.CreateFrom(variable, typeof(VariableElement));

            Assert.Equal("#,##0.00", labelCopy.CustomFormat);
            Assert.Equal("100", variableCopy.DefaultValue);
            Assert.True(variableCopy.Private);
            var dropDownCopy = (IDynamicDropDownElement)QuestionnaireFactory.Instance.CreateFrom(dropDown, typeof(DynamicDropDownElement));
            Assert.Equal("Output::City", dropDownCopy.DataSource.Single().Name);
            // Clearing the copy's data source must leave the original's single item in place, so
            // the copy has its own list and does not share it.
            dropDownCopy.DataSource.Clear();
            Assert.Single(dropDown.DataSource);
        }

        [Fact]
        public void A_text_box_converted_to_a_label_keeps_its_value_type_and_variable()
        {
            INode page = QuestionnaireFixtures.CreateQuestionnaire("Label").Children[0];
            var box = (TextBoxElement)page.Preorder.First(n => n.Id == "Name");
            // A value type and the project-variable flag are set on the text box so the conversion
            // has something to carry over.
            box.ElementType = TextBoxElementTypeChoices.Percentage;
            box.GetProjectVariable = true;

            new ConvertElementCommand(box, typeof(LabelElement), DefaultLayoutStore.GetDefault()).Execute();

            // Percentage on the text box maps to Percentage on the label, and GetProjectVariable
            // becomes the GetFromProjectVariable display mode.
            Assert.Equal(LabelElementTypeChoices.Percentage, ((ILabelElement)page.Children[0]).ElementType);
            Assert.Equal(DisplayModeChoices.GetFromProjectVariable, ((ILabelElement)page.Children[0]).DisplayMode);
        }

        [Fact]
        public void A_refused_page_condition_is_named_in_words()
        {
            INode page = QuestionnaireFixtures.CreateQuestionnaire("Condition").Children[0];

            // A page condition is a purpose rule, so a script comparison is refused with the text the
            // property grid shows.
            var refused = Assert.Throws<SetValueCommand.InvalidPropertyValueException>(
                () => new CommandStack().Execute(new SetValueCommand(page, "1 == 1", "Condition")));
            // The message is compared word for word, because it is the text that the user sees.
            Assert.Equal("The condition is not valid: \"and\" or \"or\" is expected between purpose names.", refused.Message);
        }
    }
}
