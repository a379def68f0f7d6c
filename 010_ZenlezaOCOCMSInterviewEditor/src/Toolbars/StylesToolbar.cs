using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Globalization;

using Zenleza.OC.OCMS.Localization;

using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.OCMS.InterviewEditor.Facades;

using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.InterviewEditor.Toolbars
{
	/// <summary>
	/// Interview Styles toolbar
	/// </summary>
	public class StylesToolbar : AbstractToolbar, IDisposable
	{
		private ComboBox _styleCombo;
		/// <summary>
		/// This holds the last name that loaded, or the default stylesheet name at start. It is
		/// used to restore the combo after a failed load.
		/// </summary>
		private string _lastGoodFileName;

		/// <summary>
		/// Initializes a new instance of the <see cref="StylesToolbar"/> class.
		/// </summary>
		/// <param name="commandBarManager">Parent command bar manager</param>
		public StylesToolbar(CommandBarManager commandBarManager) : base(commandBarManager)
		{
			this.BuildStylesToobar();
		}

		/// <summary>
		/// Loads the stylesheet.
		/// </summary>
		/// <param name="fileName">CSS File name</param>
		private void LoadStylesheet(string fileName)
		{
			// Check if the file exists; if not, pop back to the 
			// last-known-good version of the file name and put it
			// back in the dropdown before inserting the bad file
			// name. Notify the status bar with the error.
			if (!CheckExistOrNot(fileName))
			{
				//{...}cannot read back up the stylesheet.
				if (File.Exists(this._lastGoodFileName))
				{
					// The last good name is restored only when it is an existing local file. A
					// last good http address fails File.Exists, so the combo keeps the failed
					// name.
					this._styleCombo.Text = this._lastGoodFileName;
				}
				StatusBarFacade.Instance.UpdateText(MessagesFacade.ResolveMessage("FileNotFound", fileName));
				return;
			}

			// If the file exists, set the dropbox text to the new file name
			this._styleCombo.Text = fileName;

			// Add the file name to the dropbox list if it's not already there
			if (SettingsFacade.Instance.Stylesheets.Select("Name = '" + fileName.Replace("'", "''") + "'").Length == 0)
			{
				// Reached only when no stored row has this name. Apostrophes are doubled so a name
				// containing one still parses as a quoted filter value.
				SettingsFacade.Instance.Stylesheets.AddStylesheetsRow(fileName);
				this.UpdateCombo();
			}

			// Finally, load in the styles
			StylesFacade.Instance.ImportStylesFromCSS(fileName);

			// Save off this file name in case it's bad and we need to fall
			// back after clearing the dropbox list.
			this._lastGoodFileName = fileName;
		}

		/// <summary>
		/// Builds the stylesheet toobar on the programmer request.
		/// </summary>
		private void BuildStylesToobar()
		{
			// Add the button to bring up "add new style sheet" dialog
			this.CommandBarInstance.Items.AddButton(Images.Open,
				ResourceFacade.Instance.GetText("MenuTexts", "Openstylesheet"),
				new EventHandler(OpenClick));

			// Add the dropbox of stylesheets
			this._styleCombo = new ComboBox();
			// Items and text are set before the handlers are attached, so filling the combo does
			// not start a load, and the load happens once at the end.
			this.UpdateCombo();
			this._styleCombo.Width = 500;
			this._styleCombo.Text = SettingsFacade.Instance.DefaultStyleSheet;
            //Save last good css file name.
			this._lastGoodFileName = this._styleCombo.Text;
			this._styleCombo.CausesValidation = true;
			this._styleCombo.SelectedValueChanged += new EventHandler(StyleComboSelectedValueChanged);
			this._styleCombo.KeyPress += new KeyPressEventHandler(StyleComboKeyPress);
			this.CommandBarInstance.Items.AddComboBox("StyleCombo", this._styleCombo);

			// Load the currently selected stylesheet
			this.LoadStylesheet(this._styleCombo.Text);
		}

		/// <summary>
		/// Handles the Click event of the OpenButton control.
		/// Popup "Add" file dialog.
		/// </summary>
		private void OpenClick(object sender, EventArgs e)
		{
			OpenFileDialog ofd = StylesFacade.GetOpenStyleSheetDialog();
			// The dialog is pre-filled only with a name that resolves.
			if (CheckExistOrNot(this._styleCombo.Text))
			{
				ofd.FileName = this._styleCombo.Text;
			}
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				LoadStylesheet(ofd.FileName);	
			}
		}

		/// <summary>
		/// Updates the combo.
		/// </summary>
		private void UpdateCombo()
		{
			this._styleCombo.Items.Clear();
			this._styleCombo.Items.AddRange(SettingsFacade.Instance.GetStylesheets());
		}

		/// <summary>
		/// Handles the SelectedValueChanged event of the styleCombo control.
		/// </summary>
		private void StyleComboSelectedValueChanged(object sender, EventArgs e)
		{
			LoadStylesheet(this._styleCombo.Text);
		}

		/// <summary>
		/// Handles the KeyPress event of the StyleComboKeyPress control.
		/// </summary>
		private void StyleComboKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
			{
				// Enter is consumed so the combo does no further processing of the key.
				e.Handled = true;
				this.LoadStylesheet(this._styleCombo.Text);
			}
		}

		/// <summary>
		/// Check exist or not
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		private static bool CheckExistOrNot(string fileName)
		{
			// Only http addresses are fetched, with the prefix compared ignoring case. The .css
			// suffix check is case-sensitive, and any other name is treated as a local path.
			if (fileName.StartsWith("http://", true, CultureInfo.CurrentCulture))
			{
				if (fileName.EndsWith(".css"))
				{
					try
					{
						WebRequest webRequest = WebRequest.Create(fileName);
						// Any response counts as existing, and a WebException, such as an error
						// status, counts as missing.
						WebResponse webResponse = webRequest.GetResponse();
						if (webResponse != null)
						{
							webResponse.Close();
							return true;
						}
						else
						{
							return false;
						}
					}
					catch (WebException)
					{
						return false;
					}
					catch (UriFormatException)
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return File.Exists(fileName);	
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			this._styleCombo.Dispose();
		}
		#endregion
	}
}
