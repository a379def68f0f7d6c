using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    /// <summary>
    /// TextBox that checks its text against a regular expression after each key release and on
    /// leaving, restoring the last valid text when needed.
    /// </summary>
    public class RegExTextBox : System.Windows.Forms.TextBox
    {
        #region Constants
        const string INVALID_DEFAULT_MESSAGE = "The entered text is invalid";
        #endregion

        #region Instance Variables
        private string _safeValue = "";     // the last known safe value
        private bool _allowInvalidText;     // boolean indicating if the user can enter invalid text
        private bool _changeInvalidTextOnLeave;  // boolean indicating if the app will change the text when leaving the control if the user enters invalid content
        private Regex _expression;          // the regex used to validate the entered text
        private string _expressionText;     // the text used to create the expression

        #endregion

        #region Constructor
        public RegExTextBox()
        {
            OnCreateControl();
            this.KeyUp +=new KeyEventHandler(this.RegExTextBox_KeyUp);
            this.Leave += new EventHandler(RegExTextBox_Leave);
        }
        #endregion

        #region Instance Properties
        [Category("Behavior")] 
        [Description("If false a user can't enter invalid characters in the control")]
        public bool AllowInvalidText
        {
            get{return _allowInvalidText;}
            set{_allowInvalidText = value;}
        }
        [Category("Behavior")] 
        [Description("If true the app will change the name back to a valid when leaving the field")]
        public bool ChangeInvalidTextOnLeave
        {
            get{return _changeInvalidTextOnLeave;}
            set{_changeInvalidTextOnLeave = value;}
        }
        [Category("Configuration")] 
        [Description("The regular expression used to validate the text entered")]
        public string RegularExpression{
            get{return _expressionText;}
            set{
                _expressionText = value;
                // A null or empty pattern clears the expression, which turns off the checks in
                // both handlers.
                if (_expressionText != null && _expressionText.Length > 0)
                    _expression = new System.Text.RegularExpressions.Regex(_expressionText);
                else
                    _expression = null;
            }
        }
        [Category("Data")] 
        [Description("A boolean indicating if the entered text is valid. Usable if AllowInvalidText is true")]
        public bool IsValid{
            // Valid only when the first match is as long as the whole text. With pattern "b+" the
            // text "bb" is valid, but "abb" is not, since the match "bb" has length 2 and the text
            // has length 3.
            get{return (_expression.Match(this.Text).Length == this.Text.Length);}
        }

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Text set in code becomes the new safe value without being checked.
				base.Text = value;
				_safeValue = value;
			}
		}

		public virtual bool DisplayAlert
		{
			get
			{
				return this.displayAlert;
			}
			set
			{
				this.displayAlert = value;
			}
		}

		public virtual string AlertText
		{
			get
			{
				return this.alertText;
			}
			set
			{
				this.alertText = value;
			}
		}

		private string alertText;
		private bool displayAlert;
		#endregion

        #region Events
        private void RegExTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // if we aren't limiting the text or have no expression then just exit
            if (this._expression == null || this._allowInvalidText)
                return;
            // if the text isn't valid then restore it to the last known valid value
            if (!IsValid)
            {
                // Setting Text here also stores _safeValue again, so the safe value does not
                // change. The caret then moves to the end.
                this.Text = _safeValue;
                this.SelectionStart = _safeValue.Length;
                if (displayAlert)
                {
                    string displayText = (alertText == null || alertText == String.Empty) ?
                        INVALID_DEFAULT_MESSAGE : alertText;
                    MessageBox.Show(displayText, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
                this._safeValue = this.Text;        // if the text is valid store it as the last safe value
        }

        /// <summary>
        /// Runs only when ChangeInvalidTextOnLeave is set. It ignores AllowInvalidText and
        /// DisplayAlert, and always shows the default message.
        /// </summary>
        private void RegExTextBox_Leave(object sender, EventArgs e)
        {
            // if there is no expression or we shouldn't change the text the just return
            if (_expression == null || !_changeInvalidTextOnLeave) 
                return;
            // if the text isn't valid then notify the user and reset the text to the last known valid value
            if (!IsValid)
            {
                this.Text = _safeValue;
                this.SelectionStart = _safeValue.Length;
                MessageBox.Show(INVALID_DEFAULT_MESSAGE, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                this._safeValue = this.Text;
        }
        #endregion
    }
}
