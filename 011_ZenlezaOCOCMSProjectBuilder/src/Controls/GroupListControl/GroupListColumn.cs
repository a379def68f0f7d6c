/*
 * Describes one column of a group list: an arbitrary tag object, header text, an optional color
 * and a width, all freely settable. Only changes to Text raise an event; the other properties
 * change silently. Disposal follows the standard pattern, sending both an explicit Dispose call
 * and finalization into the overridable Dispose(bool).
 */
using System;
using System.Drawing;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    public class GroupListColumn : IDisposable
    {
        #region Fields

        private Color _color;
        private object _tag;
        private string _text;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Passes Color.Empty to the full constructor, so a column built this way has no color set.
        /// </summary>
        public GroupListColumn( object tag, string text ) : this( tag, text, Color.Empty )
        { }

        #region GroupListColumn()
        public GroupListColumn( object tag, string text, Color color )
        {
            _tag = tag;
            _text = text;
            _color = color;
        }
        #endregion

        #endregion Constructors

        #region Properties

        public virtual object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public virtual Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public virtual string Text
        {
            get { return _text; }
            // TextChanged fires on every assignment, even when the new text equals the old one.
            set
            {
                _text = value;
                OnTextChanged(EventArgs.Empty);
            }
        }

        public virtual int Width { get; set; }

        #endregion Properties

        #region Methods

        public void Dispose()
        {
            Dispose(true);

            // After Dispose(true) has run, suppressing finalization stops the finalizer from
            // calling Dispose(false) a second time.
            GC.SuppressFinalize(this);
        }

        #endregion Methods

        #region Events

        #region TextChanged
        public event EventHandler TextChanged;
        protected virtual void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null) TextChanged(this, e);
        }
        #endregion

        #endregion Events

        #region Dispose

        /// <summary>
        /// Empty here; subclasses override it and release managed resources only when disposing is
        /// true.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        { }

        ~GroupListColumn()
        {
            Dispose(false);
        }

        #endregion
    }
}
