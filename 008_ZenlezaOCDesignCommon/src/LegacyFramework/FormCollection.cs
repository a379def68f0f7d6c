/*
 * Keeps a read-only list of open forms, remembers the object that added each one, and drops each
 * form automatically when its Closed event fires. Add hooks Closed, records the creator, raises
 * CollectionChanged and then appends the form. Closing goes through form_closed to Remove, which
 * takes the form out of the list, disposes it unless it was added with disposeOnClose false, and
 * raises CollectionChanged with the stored creator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    /// <summary>
    /// This class is designed to manage a list of forms and format window display of them.
    /// Any forms added to the collection automatically are removed from the collection
    /// when they close. 
    /// </summary>
    public class FormCollection : System.Collections.ReadOnlyCollectionBase
    {
        #region Constructor
        public FormCollection()
        {
            _formCreators = new Hashtable();
            _noDisposeForms = new Hashtable();
        }
        #endregion

        #region Instance Variables
        /// <summary>
        /// Maps each form to the creator passed on its first Add; a later Add of the same form
        /// keeps the first creator.
        /// </summary>
        protected Hashtable _formCreators;
        /// <summary>
        /// Forms that Remove must not dispose; only the keys are used.
        /// </summary>
        protected Hashtable _noDisposeForms;
        #endregion

        #region Properties
        public System.Windows.Forms.Form this[int index]{
            get{ return (System.Windows.Forms.Form)InnerList[index]; }
        }
        #endregion

        #region Events
        public delegate void CollectionChangedEventHandler(object sender, FormCollectionChangedEventargs e);
        public event CollectionChangedEventHandler CollectionChanged;
        #endregion

        #region Methods
        /// <summary>
        /// Passes disposeOnClose as true, so the form is disposed when it closes.
        /// </summary>
        public virtual int Add(Form value, object creator){
            return this.Add(value, creator, true);
        }

        public virtual int Add(Form value, object creator, bool disposeOnClose)
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            value.Closed +=new EventHandler(this.form_closed);
            if (!_formCreators.ContainsKey(value))
                _formCreators.Add(value, creator);
            // Handlers are told before the form is appended, so during the event Contains still
            // returns false for the new form.
            this.OnCollectionChanged(value, true, creator);
            if (!disposeOnClose)
                _noDisposeForms.Add(value, null);
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            return InnerList.Add(value);
        }
        public virtual bool Contains(System.Windows.Forms.Form value){
            return InnerList.Contains(value);
        }

        protected virtual void Remove(Form value){
            InnerList.Remove(value);
            object creator = null;
            if (_formCreators.ContainsKey(value))
            {
                creator = _formCreators[value];
                _formCreators.Remove(value);
            }
            // Forms in the no-dispose set are only forgotten; all others are disposed before the
            // removal event is raised.
            if (_noDisposeForms.ContainsKey(value))
            {
                _noDisposeForms.Remove(value);
            }
            else
            {
                value.Dispose();
            }
            this.OnCollectionChanged(value, false, creator);
        }

        protected virtual void OnCollectionChanged(Form form, bool isAdded,
            object creator)
        {
            if (CollectionChanged != null)
                CollectionChanged(this,
                    new FormCollectionChangedEventargs(isAdded, form, creator));
        }

        private void form_closed(object sender, EventArgs e)
        {
            Remove((Form) sender);
        }
        #endregion

    }
}
