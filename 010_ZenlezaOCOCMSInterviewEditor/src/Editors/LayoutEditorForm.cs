/*
 * Hosts the layout editor in the tabbed multi-window placeholder and ties F1 help to a compiled
 * help file that sits beside the executable. The constructor builds the designer layout and then
 * points the shared HelpProvider at that file with topic navigation. It binds the layout tutorial
 * keyword at construction, and binds it again whenever a help request reaches the form unhandled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using System.IO;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
	public class LayoutEditorForm : MultipleWindowPlaceHolderForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// One provider per form holds the help file path, the navigator and the keyword that
		/// bindToHelp sets for this form.
		/// </summary>
		private HelpProvider hlp = new HelpProvider();

        /// <summary>
		/// Constructor.
		/// </summary>
		public LayoutEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The path is built from the application's startup folder, so the help file is found
            // whatever the current working directory is.
            hlp.HelpNamespace = Path.Combine(Application.StartupPath, "OCMS_Online_Help.chm");
            // With the Topic navigator, the keyword set in bindToHelp is opened as a page path
            // inside the help file.
            hlp.SetHelpNavigator(this, HelpNavigator.Topic);
            
            bindToHelp(); 
		}
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutEditorForm));
            this.SuspendLayout();
            // 
            // LayoutEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(400, 414);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "LayoutEditorForm";
            this.ShowIcon = true;
            this.ResumeLayout(false);

		}
		#endregion
		private void OnSelectionChanged(object sender, EventArgs e)
		{
		}

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            // The provider handles the event raised by the base call and marks it handled; this
            // only rebinds the keyword when nothing did.
            if (hevent.Handled == false)
            {
                bindToHelp();
            }   
            
        }

        private void bindToHelp()
        {
            // Setting a keyword also turns on help display for this form, so F1 opens the layout
            // tutorials page.
            hlp.SetHelpKeyword((Control)this, @"How_To/Layout/Layout_Tutorials.htm");
        }
	}
}
