using Zenleza.OC.OCMS.InterviewEditor.Controls;
using Zenleza.OC.OCMS.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
	/// <summary>
	/// Summary description for ScriptEditorForm.
	/// </summary>
	public class ScriptEditorForm : MultipleWindowPlaceHolderForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ScriptEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Writes pending edits of each editor back before the window closes. A flush error lets
		/// the user choose whether to close anyway.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Every hosted control must be a ScriptEditorControl, or the foreach cast throws.
				foreach (ScriptEditorControl scriptEditor in HostedControls)
				{
					if (scriptEditor.HasChanges)
						scriptEditor.FlushScript();
				}
			}
			catch (ApplicationException ex)
			{
				// The first failing flush ends the loop, so later editors are not flushed.
				string caption = ResourceFacade.Instance.GetText("DialogTexts","ErrorInScriptTitle");
				string message = ResourceFacade.Instance.GetText("DialogTexts","ErrorInScriptMessage");
				// The last char of the message is removed to get rid of the '\n' of the string, and the last char of the
				// Text of the form is removed since it contains the modified char '*'.
				message = message.Substring(0,message.Length - 1);
				// No is the default button and cancels the close. Yes lets it go on despite the
				// error.
				if (MessageBox.Show(string.Format(message, this.Text.Substring(0, this.Text.Length - 1), ex.Message), caption,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 )
					== DialogResult.No)
					e.Cancel = true;
			}
			base.OnClosing (e);
		}

		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptEditorForm));
			this.SuspendLayout();
			// 
			// ScriptEditorForm
			// 
			this.ClientSize = new System.Drawing.Size(400, 414);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ScriptEditorForm";
			this.ShowIcon = true;
			this.ResumeLayout(false);
		}
	}
}
