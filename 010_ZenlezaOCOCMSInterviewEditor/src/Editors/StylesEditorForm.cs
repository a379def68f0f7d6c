/*
 * Dialog for choosing a space-separated set of style names for a group of elements. The
 * constructor splits the incoming string into a list, and _init fills a checked list with the
 * styles from StylesFacade that fit every given element. Each check or uncheck edits that list and
 * refreshes the read-only text box, and StylesString joins the list back with single spaces.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Zenleza.OC.OCMS.InterviewEditor.Facades;
using System.Resources;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
	/// <summary>
	/// Summary description for StylesEditorForm.
	/// </summary>
	public class StylesEditorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label _line1;
		private System.Windows.Forms.CheckedListBox _styleCheckedList;
		private System.Windows.Forms.Label _line2;
		private System.Windows.Forms.Label _headingLabel1;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.TextBox _currentStyles;
		
		private System.Collections.ArrayList _styles;
		private string[] _elements;

		public StylesEditorForm(string[] elements, string styles)
		{
			InitializeComponent();
			// Splits on single spaces only, so "a  b" yields "a", "", "b". Names that are not
			// offered in the list are kept and still appear in StylesString.
			if (styles == null || styles.Trim().Length == 0)
				_styles = new System.Collections.ArrayList();
			else
				_styles = new System.Collections.ArrayList(styles.Trim().Split(new char[]{' '}));
			_elements = elements;
			_init();
		}

		public string StylesString
		{
			get
			{
				return string.Join(" ", (string[])_styles.ToArray(typeof(string)));
			}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StylesEditorForm));
			this._line1 = new System.Windows.Forms.Label();
			this._styleCheckedList = new System.Windows.Forms.CheckedListBox();
			this._line2 = new System.Windows.Forms.Label();
			this._headingLabel1 = new System.Windows.Forms.Label();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this._currentStyles = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _line1
			// 
			resources.ApplyResources(this._line1, "_line1");
			this._line1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._line1.Name = "_line1";
			// 
			// _styleCheckedList
			// 
			resources.ApplyResources(this._styleCheckedList, "_styleCheckedList");
			this._styleCheckedList.CheckOnClick = true;
			this._styleCheckedList.Name = "_styleCheckedList";
			this._styleCheckedList.Sorted = true;
			this._styleCheckedList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this._styleCheckedList_ItemCheck);
			// 
			// _line2
			// 
			resources.ApplyResources(this._line2, "_line2");
			this._line2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._line2.Name = "_line2";
			// 
			// _headingLabel1
			// 
			resources.ApplyResources(this._headingLabel1, "_headingLabel1");
			this._headingLabel1.Name = "_headingLabel1";
			// 
			// _cancelButton
			// 
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _okButton
			// 
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.Name = "_okButton";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _currentStyles
			// 
			resources.ApplyResources(this._currentStyles, "_currentStyles");
			this._currentStyles.Name = "_currentStyles";
			this._currentStyles.ReadOnly = true;
			// 
			// StylesEditorForm
			// 
			this.AcceptButton = this._okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._cancelButton;
			this.ControlBox = false;
			this.Controls.Add(this._currentStyles);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._headingLabel1);
			this.Controls.Add(this._line2);
			this.Controls.Add(this._styleCheckedList);
			this.Controls.Add(this._line1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StylesEditorForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void _init()
		{
			foreach (Style style in StylesFacade.Instance.Styles)
			{
				bool usable = true;
				if (style.Elements != null)
				{
					foreach (string element in _elements)
					{
						// A style with a non-empty element list is rejected as soon as one element
						// breaks it. Take an inclusive list {p} and elements {p, div}: div is
						// missing, false differs from true, so the style is dropped. An exclusive
						// list rejects any element it names.
						if (style.Elements.Count > 0 && style.Elements.Contains(element) != style.ElementListIsInclusive)
						{
							usable = false;
							break;
						}
					}
				}

				if (usable)
					_styleCheckedList.Items.Add(style, _styles.Contains(style.Name));
			}
			_currentStyles.Text = StylesString;
		}

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// ItemCheck fires before the state changes, so NewValue is used. The Contains checks stop
		/// duplicates when a name is checked and make unchecking a missing name do nothing. Newly
		/// checked names go at the end.
		/// </summary>
		private void _styleCheckedList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			string styleName = ((Style)_styleCheckedList.Items[e.Index]).Name;
			if (e.NewValue == CheckState.Checked)
			{
				if (! _styles.Contains(styleName))
					_styles.Add(styleName);
			}
			else
			{
				if (_styles.Contains(styleName))
					_styles.RemoveAt(_styles.IndexOf(styleName));
			}
			_currentStyles.Text = StylesString;
		}
	}
}
