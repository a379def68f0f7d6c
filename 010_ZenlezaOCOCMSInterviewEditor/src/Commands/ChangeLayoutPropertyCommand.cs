/*
 * Records a change to one property of a layout element so it can be undone and redone. For the
 * Location property, Execute also moves related controls that are not selected by the same offset
 * as the moved control, so they keep their positions relative to it. Those controls are then added
 * to the designer selection. Execute does not set the property itself; it expects the move to have
 * already happened. Undo and Redo restore or re-apply the stored value and shift the same controls
 * back or forward by the stored offset.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.LayoutEditor;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    public class ChangeLayoutPropertyCommand : IUndoableCommand
    {
        private ILayoutElement _layoutElement;
        private PropertyDescriptor _property;
        /// <summary>
        /// The element's Location before the move. The offset calculation casts it to Point.
        /// </summary>
        private object _oldValue;
        private object _newValue;
        /// <summary>
        /// The controls shifted together with the moved element, filled only by Execute. Undo and
        /// Redo move exactly this set and no other.
        /// </summary>
        private IList _movedControls; 
        private int _offsetX;
        private int _offsetY;

        public ChangeLayoutPropertyCommand(ILayoutElement layoutElement, PropertyDescriptor property, object oldValue, object newValue)
        {
            _layoutElement = layoutElement;
            _property = property;
            _oldValue = oldValue;
            _newValue = newValue;
            _movedControls = new ArrayList();
        }

        #region IUndoableCommand Members
        public bool CanUndo()
        {
            return (true);
        }

        public void Undo()
        {
            _property.SetValue(_layoutElement, _oldValue);
            foreach (Control control in _movedControls)
            {
                control.Location = new Point(control.Location.X - _offsetX, control.Location.Y - _offsetY);
            }
        }
        #endregion

        #region ICommand Members
        public bool CanRedo()
        {
            return (true);
        }

        public void Redo()
        {
            _property.SetValue(_layoutElement, _newValue);
            foreach (Control control in _movedControls)
            {
                control.Location = new Point(control.Location.X + _offsetX, control.Location.Y + _offsetY);
            }
        }

        public void Execute()
        {
            ILayoutable layoutable = _layoutElement.BaseElement;
            if (layoutable != null)
            {//touch base element
                // Every change, whatever the property, touches the underlying layoutable element,
                // not only moves.
                layoutable.Touch();
                if (_property.Name == "Location")
                {
                    //if new location (move object) then the position delta must be stored to properly undo the move
                    Control c = (_layoutElement as Control);
                    
                    if (c != null)
                    {
                        // The control is already at its new position, so the current Location
                        // becomes the redo value.
                        _newValue = c.Location; 
                        ISelectionService selectionService = (ISelectionService)c.Site.GetService(typeof(ISelectionService));
                        if (selectionService == null)
                        {
                            throw new NoNullAllowedException("Missing Selection Service");
                        }
                          
                        // A "status" marker equal to 1 on the control is the cue to move the whole
                        // radio-button group. The marker is removed at once, so it applies to this
                        // single move only.
                        if (ControlMetaData.GetData(c, "status") != null &&
                            (int) ControlMetaData.GetData(c, "status") == 1)
                        {
                            //special treatment for radiobuttons, because we like to move all the radiobuttons when 
                            //the first radiobutton has been repositioned, without we like to invoke repositioning also on the
                            //other radiobuttons
                            ControlMetaData.RemoveData(c, "status");
                            
                            if (layoutable is Design.Interview.Interface.IRadioButtonOption)
                            { 
                                // An individual option is replaced by its parent radio element, so
                                // the loop below collects every option of the group.
                                layoutable = (IRadioButtonElement) layoutable.Parent;
                            }
                             
                            foreach (ILayoutElement element in layoutable.GetLayoutElements())
                            {
                                Control controlToMove = (Control) element;
                                if (controlToMove != _layoutElement && !selectionService.GetComponentSelected(controlToMove))
                                {
                                    _movedControls.Add(controlToMove);
                                }
                            }
                        }
                        else
                        {
                            // This branch moves the other controls of the same element only for
                            // core layout elements, or for extender elements whose base is a radio
                            // element.
                            if (_layoutElement is Design.Interview.Interface.Layout.ILayoutElementCore ||
                                 (_layoutElement is Design.Interview.Interface.Layout.ILayoutExtenderElement &&
                                   layoutable is IRadioButtonElement))
                            {
                                //if not radiobutton, then we must also test if keys.shift is pressed, because then
                                //we must not move the other controls (with the same layoutelement)
                                if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                                {
                                    foreach (ILayoutElement element in layoutable.GetLayoutElements())
                                    {
                                        Control control = (Control)element;
                                        if (!selectionService.GetComponentSelected(control))
                                        {
                                            _movedControls.Add(control);
                                        }
                                    }
                                }
                            }
                        }
                         
                        if (_movedControls.Count > 0)
                        {
                            // The offset is the new position minus the old one. For example, a
                            // move from (10,20) to (15,18) gives _offsetX 5 and _offsetY -2, and
                            // every collected control is shifted by (5,-2).
                            _offsetY = c.Location.Y - ((Point) _oldValue).Y;
                            _offsetX = c.Location.X - ((Point) _oldValue).X;
                            foreach (Control control in _movedControls)
                            {
                                control.Location = new Point(control.Location.X + _offsetX, control.Location.Y + _offsetY);
                            }
                            // The shifted controls join the current selection, so the user sees
                            // everything that moved.
                            ArrayList newSelection = new ArrayList(selectionService.GetSelectedComponents());
                            newSelection.AddRange(_movedControls); 
                            selectionService.SetSelectedComponents(newSelection);
                        }
                    }
                }
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }
        #endregion
    }
}
