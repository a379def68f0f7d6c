/*
 * Sets a non-public instance field on an object by reflection and undoes the change by swapping
 * values. Execute writes the held value into the field, keeps the field's previous value in its
 * place and raises Executed. So each later Execute, Undo or Redo swaps the two back. The field is
 * looked up once, in the constructor.
 */
using System;
using System.Reflection;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class FieldSettingCommand : IUndoableCommand
    {
        public event EventHandler Executed;

        protected virtual void OnExecuted()
        {
            if (Executed != null)
            {
                Executed(this, EventArgs.Empty);
            }
        }
        
        object targetObject;
        object fieldValue;
        string fieldName;
        Type objType;
        FieldInfo info;

        public FieldSettingCommand(object targetObject, object fieldValue, string fieldName)
        {
            if (targetObject == null)
            {
                throw new ArgumentNullException("targetObject");
            }
            if (fieldName == null)
            {
                throw new ArgumentNullException("fieldName");
            }

            this.targetObject = targetObject;
            this.fieldName = fieldName;
            this.fieldValue = fieldValue;
            objType = targetObject.GetType();

            // Searches only non-public instance fields of the object's runtime type, so private
            // fields declared on a base class are not found and the constructor throws
            // ApplicationException.
            info = objType.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
            if (info == null)
            {
                throw new ApplicationException("The command failed to create info for field '"
                    + fieldName + "'");
            }
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            Execute();
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            Execute();
        }

        #endregion

        #region ICommand Members

        public void Execute()
        {
            // Example: field 1, command value 5. Execute leaves the field at 5 and holds 1; Undo
            // leaves it at 1 and holds 5; Redo repeats Execute.
            object temp = info.GetValue(targetObject);
            info.SetValue(targetObject, fieldValue);
            fieldValue = temp;
            OnExecuted();
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }


}
