/*
 * Performs an undoable property assignment by reflection. The constructors resolve a PropertyInfo,
 * either given directly or looked up by name on the node's runtime type. Execute reads the current
 * value into _oldvalue and then writes the new one. Undo writes the old value back and Redo writes
 * the new one again. Every write goes through SetValue, which unwraps the reflection wrapper so
 * that a setter's ValidationException reaches callers as InvalidPropertyValueException, and any
 * other failure as the setter's innermost exception.
 */
using System;
using System.Reflection;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Exceptions;
using StatusInfo = Zenleza.OC.Design.Interview.Business.Services.StatusInfo;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class SetValueCommand : IUndoableCommand
    {
        /// <summary>
        /// Carries the StatusInfo from a ValidationException. Message looks up localized text in
        /// the "ErrorTexts" set, using the status code's string form as the key.
        /// </summary>
        public class InvalidPropertyValueException : ApplicationException
        {
            private readonly StatusInfo _status;

            /// <summary>
            /// Creates a new instance of InvalidPropertyValueException.
            /// </summary>
            /// <param name="status"><see cref="StatusInfo"/> indicating what the problem is.</param>
            public InvalidPropertyValueException(StatusInfo status)
            {
                _status = status;
            }

            ///<summary>
            /// Returns a localized message.
            ///</summary>
            public override string Message
            {
                get { return OCMS.Localization.ResourceFacade.Instance.GetText("ErrorTexts", _status.Code.ToString()); }
            }
        }

        protected object _node;
        protected object _oldvalue;

        protected PropertyInfo _property;
        protected object _value;

        /// <param name="node">The object instance.</param>
        /// <param name="newValue">The value to set.</param>
        public SetValueCommand(object node, object newValue, PropertyInfo property)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            _node = node;
            _value = newValue;
            _property = property;
        }

        public SetValueCommand(object node, object newValue, string propertyName)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // A blank or whitespace-only name is rejected with the same ArgumentNullException as
            // null.
            if (propertyName == null || propertyName.Trim() == string.Empty)
            {
                throw new ArgumentNullException("propertyName");
            }

            _node = node;
            _value = newValue;

            // Type.GetProperty(string) matches a public property by exact, case-sensitive name on
            // the runtime type. For example, "Map" is resolved on the picker's own type, not on a
            // declared interface.
            _property = _node.GetType().GetProperty(propertyName);

            if (_property == null)
            {
                throw new InvalidOperationException(_node.GetType() + " does not have property " + propertyName);
            }
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            SetValue(_oldvalue);
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            SetValue(_value);
        }

        public void Execute()
        {
            // The old value is read at execution, not at construction, so it reflects the state
            // just before this command runs.
            _oldvalue = _property.GetValue(_node, null);

            SetValue(_value);
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion

        #region Private methods

        private void SetValue(object valueToSet)
        {
            try
            {
                // Exceptions thrown inside the setter arrive wrapped in TargetInvocationException.
                _property.SetValue(_node, valueToSet, null);
            }
            catch (TargetInvocationException ex)
            {
                // GetBaseException walks down to the innermost exception, which is the one the
                // setter threw.
                ValidationException validationException = ex.GetBaseException() as ValidationException;
                if (validationException != null)
                {
                    throw new InvalidPropertyValueException(validationException.Status);
                }
                throw ex.GetBaseException();
            }
        }

        #endregion

        /// <summary>
        /// Lists node, new value, property name and old value; the old value is null until Execute
        /// has run.
        /// </summary>
        public override string ToString()
        {
            return string.Format("SetValueCommand: node='{0}', value='{1}', propertyName='{2}', oldValue='{3}'", _node,
                                 _value, _property.Name, _oldvalue);
        }
    }
}
