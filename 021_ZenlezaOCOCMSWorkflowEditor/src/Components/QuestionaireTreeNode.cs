/*
 * Shows an interview proxy as a tree node and keeps the node label in step with the proxy. The
 * constructor subscribes to the proxy's PropertyChanged; a DisplayName change copies the new name
 * into Text and raises InterviewNameChanged, while an InterviewRef change raises the event alone.
 */
using System;
using System.Windows.Forms;

using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
    public class QuestionaireTreeNode:TreeNode, IEditableObjectTreeNode, IContextMenuTreeNode
    {
        private IInterviewProxy _interview;
         private ContextMenuStrip _ctxMenuStrip;
         public event EventHandler InterviewNameChanged;

         /// <summary>
         /// The handler is copied to a local first so that a subscriber removed after the null
         /// check cannot lead to a call through null.
         /// </summary>
         protected virtual void OnInterviewNameChanged()
         {
             EventHandler eh = InterviewNameChanged;
             if (eh != null)
             {
                 eh(this,new EventArgs());
             }
         }

         public IInterviewProxy Interview
         {
             get { return _interview; }
         }
         public QuestionaireTreeNode(IInterviewProxy interview, ContextMenuStrip ctxMenu)
            :base(interview.DisplayName)
        {
            _interview = interview;
            _interview.PropertyChanged+=new System.ComponentModel.PropertyChangedEventHandler(_interview_PropertyChanged);
            _ctxMenuStrip = ctxMenu;
        }

         public object GetObject()
         {
             return _interview;
         }


         public override ContextMenuStrip ContextMenuStrip
         {
             get
             {
                 return _ctxMenuStrip;
             }
             set
             {
                 _ctxMenuStrip = value;
             }
         }

         /// <summary>
         /// Property names are matched exactly and case-sensitively; a null or empty name, or any
         /// other property, changes nothing.
         /// </summary>
         void _interview_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
         {
             if (e.PropertyName == "DisplayName")
             {
                 Text = _interview.DisplayName;
                 OnInterviewNameChanged();
             }
             else if (e.PropertyName == "InterviewRef")
             {
                 OnInterviewNameChanged();
             }
         }
    }
}
