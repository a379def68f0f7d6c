/*
 * Converts every free-layout page of a questionnaire to the graphical layout editor in one step.
 * The constructor walks the questionnaire's children, casting each one to IPage, and builds one
 * ConvertPageLayoutQuestionnaireCommand per page. It also records whether that page was
 * free-layout at that moment. Execute runs only the commands for pages that were free-layout when
 * the command was built, pairing the two lists by index.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    internal class ConvertAllPageLayoutQuestionnaireCommand:ICommand
    {
        /// <summary>
        /// Runs parallel to _listcommand: entry i says whether command i should run, using the page
        /// state captured at construction.
        /// </summary>
        private readonly List<bool> _isConvertingList;
        private readonly List<ConvertPageLayoutQuestionnaireCommand> _listcommand;
        private readonly Form _sourceForm;
        public ConvertAllPageLayoutQuestionnaireCommand(IQuestionnaire interview, IDictionary<INode, Control> layoutList, DefaultLayoutStore defaultLayout, Form sourceForm)
        {
            _sourceForm = sourceForm;
            _listcommand = new List<ConvertPageLayoutQuestionnaireCommand>();
            _isConvertingList = new List<bool>();
            foreach (Design.Interview.Interface.IPage page in interview.Children)
            {   
                _isConvertingList.Add(page.IsFreeLayout); 
                _listcommand.Add(new ConvertPageLayoutQuestionnaireCommand(page, layoutList, defaultLayout,_sourceForm));
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        public void Execute()
        {
          int convertCount = 0;
          foreach (bool isConvert in _isConvertingList)
          {
            if (isConvert)
              _listcommand[convertCount].Execute();
            convertCount++;
          }
        }
    }
}
