/*
 * Builds a new questionnaire in memory with one page that holds one header element, and can then
 * open it in the interview editor. The id and texts of the questionnaire, page and header all come
 * from the "CommandTexts" resources. The page and the header are added through AddItemsCommand
 * rather than directly, and the header is placed with the page's core layout positioner and the
 * default layout store. The command reports ModifiesState false.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.OCMS.InterviewEditor;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Interview.Business.ImportExport;


namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    public class NewInterviewCommand : ICommand
    {
        private readonly bool _showForm;
        /// <summary>
        /// Stays null from the public constructor until the first Execute, which fills it from
        /// resources, so a later Execute reuses the same id.
        /// </summary>
        private string _id;

        private NewInterviewCommand(bool showForm, string id)
        {
            _showForm = showForm;
            _id = id;
        }
      
        public NewInterviewCommand(bool showForm) : this(showForm, null)
        {
        }
         
        /// <summary>
        /// The explicit interface implementation forwards to the private Execute, so the command
        /// can be executed only through ICommand.
        /// </summary>
        void ICommand.Execute()
        {
            Execute();
        }

        private void Execute()
        {
            if (_id == null)
            {
                _id = ResourceFacade.Instance.GetText("CommandTexts", "Questionnaire_ID");
            }

            Questionnaire interview = new Questionnaire(_id, ResourceFacade.Instance.GetText("CommandTexts", "Questionnaire_Text"));

            interview.ContentId = new ContentId( _id, ContentTypeIds.Questionnaire);

            // The page id is the resource prefix followed by "0", the index of the first page.
            IPage page = new Page(ResourceFacade.Instance.GetText("CommandTexts", "Page_ID") + "0", ResourceFacade.Instance.GetText("CommandTexts", "Page_Text"));
            // Inserted at position 0 of the empty questionnaire, with the last argument set to
            // true, as for the header below.
            AddItemsCommand addPageCommand = new AddItemsCommand(page, interview, 0, true);
            addPageCommand.Execute();

            // The header is created after the page has been added, because its placement uses that
            // page's core layout positioner.
            IHeaderElement header = QuestionnaireFactory.Instance.CreateHeader(ResourceFacade.Instance.GetText("CommandTexts", "HeaderElement_ID") + "0", ResourceFacade.Instance.GetText("CommandTexts", "HeaderElement_Text"), page.CoreLayoutElement.GetLayoutPositioner(), Design.Interview.Interface.Layout.Config.DefaultLayoutStore.GetDefault());
            AddItemsCommand addHeaderCommand = new AddItemsCommand(header, page, 0, true);
            addHeaderCommand.Execute();

            if (_showForm)
            {
                // The editor command is disposed as soon as Execute returns, whatever happens to
                // the window it opened.
                using (ShowInterviewEditorCommand command = new ShowInterviewEditorCommand(interview))
                {
                    command.Execute();
                }
            }
        }

        public bool ModifiesState
        {
            get { return false; }
        }
    }
}
