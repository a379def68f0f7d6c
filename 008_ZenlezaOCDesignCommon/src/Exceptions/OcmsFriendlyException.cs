using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Exceptions {
    /// <summary>
    /// An exception that wraps errors so they can be
    /// gracefully displayed to the user.
    /// </summary>
    [Serializable]
    public abstract class OcmsFriendlyException : ApplicationException {
        private readonly string _description;
        private readonly string _title;

        /// <summary>
        /// Message is built as "title: description", so a title of "Save" and description "Disk
        /// full" gives "Save: Disk full". A null part concatenates as empty, leaving ": Disk full".
        /// </summary>
        protected OcmsFriendlyException(string title, string description, Exception innerException)
            : base(string.Concat(title, ": ", description), innerException) {
            this._title = title;
            this._description = description;
        }

        protected OcmsFriendlyException(string title, string description)
            : base(string.Concat(title, ": ", description)) {
            this._title = title;
            this._description = description;
        }

        /// <summary>
        /// Gets the value of the _description field.
        /// </summary>
        public string Description {
            get { return this._description; }
        }

        /// <summary>
        /// Gets the value of the _title field.
        /// </summary>
        public string Title {
            get { return this._title; }
        }

        /// <summary>
        /// The dialog shows only Description and Title, never the combined Message or the inner
        /// exception.
        /// </summary>
        public DialogResult Show(IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon) {
            return MessageBox.Show(owner, Description, Title, buttons, icon);
        }
    }
}
