/*
 * Builds a notes window holding one notes editor for each open MDI child that keeps notes.
 * CreateEditor supplies a NotesEditorForm, the Window property keeps the window in a static field,
 * and PlaceHolderWindow reads that window as a placeholder form. OnLoaded fills it from the main
 * form's MDI children.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.OCMS.InterviewEditor.Editors;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    public sealed class ShowNotesViewCommand: ShowWindowCommandBase
    {
        private IServiceProvider _serviceProvider;
        /// <summary>
        /// Static, so every instance of this command reads and writes the same window.
        /// </summary>
        private static Form _window;
        
        public ShowNotesViewCommand(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        protected override void OnApplicationClosing(EventArgs e)
        {
            base.OnApplicationClosing(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        protected override Form Window
        {
            get
            {
                return _window;
            }
            set
            {
                _window = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Each open editor that keeps notes gets its tab: an edit goes back to the editor, and
        /// the tab goes when the editor closes.
        /// </summary>
        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);
            foreach (Form form in OcmsFrameworkFacade.Instance.MainForm.MdiChildren)
            {
                IHasNotes notes = form as IHasNotes;
                if (notes != null)
                {
                    NotesEditorControl control = new NotesEditorControl(notes, form);
                    // Because notes and control are declared inside the loop body, each handler
                    // captures its own pair and not the last ones found.
                    control.Changed += delegate { notes.Notes = control.Notes; };
                    form.FormClosed += delegate
                        {
                            // A null Window casts to null, so this check skips removal when no
                            // window is held by the time the form closes.
                            if (PlaceHolderWindow != null)
                            {
                                PlaceHolderWindow.RemoveControl(control);
                            }
                        };
                    PlaceHolderWindow.AddControl(control);
                }
            }
        }

        protected override Form CreateEditor()
        {
            return new NotesEditorForm();
        }

        public MultipleWindowPlaceHolderForm PlaceHolderWindow
        {
            get
            {
                // Throws InvalidCastException if Window holds a form of another type; a null
                // Window gives null.
                return (MultipleWindowPlaceHolderForm)Window;
            }
        }      
    }

}
