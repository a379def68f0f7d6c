/*
 * Switches one page from a text layout control to a GraphicalLayoutEditor. Execute reads the
 * page's current control from the shared layout map, expecting it to be a TextLayoutControl, and
 * clears the page's IsFreeLayout flag. It then stores a new graphical editor for the page in the
 * same map, so anything else holding the dictionary sees the replacement. If the layout editor
 * window is open, the old control is removed from it, and the old control is always disposed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    internal class ConvertPageLayoutQuestionnaireCommand : ICommand
    {
        #region private variable
        /// <summary>
        /// Shared with the caller and changed in place: after Execute, the entry for the page holds
        /// the graphical editor.
        /// </summary>
        private readonly IDictionary<INode, Control> _layoutList;
        private readonly IPage _page;
        private readonly DefaultLayoutStore _defaultLayout;
        private readonly Form _sourceForm;
        #endregion
        
        public ConvertPageLayoutQuestionnaireCommand(IPage page, IDictionary<INode, Control> layoutList,
          DefaultLayoutStore defaultLayoutStore, Form sourceForm)
        {
          _sourceForm = sourceForm;
          _layoutList = layoutList;
          _page = page;
          _defaultLayout = defaultLayoutStore;
        }

        #region Implement ICommand
        public bool ModifiesState
        {
            get { return true; }
        }

        public void Execute()
        {
          TextLayoutControl textLayoutControl = (TextLayoutControl)_layoutList[_page];
          _page.IsFreeLayout = false;
          _layoutList[_page] = new GraphicalLayoutEditor(_page, typeof(PageLayoutElement), _defaultLayout,_sourceForm);
          if (ShowLayoutEditorCommand.Instance.Window != null)
            ShowLayoutEditorCommand.Instance.Window.RemoveControl(textLayoutControl);
          // Disposed only after it is no longer in the map or in the window, so nothing keeps a
          // disposed control on display.
          textLayoutControl.Dispose();
        }
        #endregion
    }
}
