/*
 * Sets a named property on any object through reflection, as an undoable command. The property is
 * resolved once at construction, trying public properties first and then non-public instance ones.
 * Execute swaps the stored value with the property's current value, so the same call serves Undo
 * and Redo.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;
using System.Reflection;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class PropertySettingCommand : IUndoableCommand
    {
        object obj;
        object propertyValue;
        string propertyName;
        Type objType;
        PropertyInfo info;

        public PropertySettingCommand(object targetObject, object propertyValue, string propertyName)
        {
            // A null target or property name is rejected with ArgumentException naming the
            // parameter.
            if (targetObject == null)
    		{
	    		throw new ArgumentException("Value cannot be null", "targetObject");
		    }
		    if (propertyName == null)
		    {
			    throw new ArgumentException("Value cannot be null", "propertyName");
		    }

            obj = targetObject;
            this.propertyValue = propertyValue;
            this.propertyName = propertyName;

            objType = targetObject.GetType();
            // If neither lookup finds the property, info stays null and the first Execute throws
            // NullReferenceException.
            info = objType.GetProperty(propertyName);
            if (info == null)
            {
                // try private or protected properties
                info = objType.GetProperty(propertyName,
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            }
        }

        #region ICommand Members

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

        /// <summary>
        /// After each call the field holds the value just replaced. Setting 5 over 3 leaves 3
        /// pending, so the next call restores 3 and keeps 5. Calls must alternate for undo and redo
        /// to line up.
        /// </summary>
        public void Execute()
        {
            // save a copy of current Value
            object currentValue = info.GetValue(obj, null);
            // set the new value
            info.SetValue(obj, propertyValue, null);
            // exchange the variables
            propertyValue = currentValue;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }
}
