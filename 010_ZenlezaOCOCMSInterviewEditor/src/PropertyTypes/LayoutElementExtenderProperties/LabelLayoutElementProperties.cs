/*
 * Exposes a label layout element to the property grid and sends each change through the command
 * stack as an undoable SetValueCommand. CoreElement chooses the main element the label belongs to.
 * Text and Styles read from that main element and write to it, and they fall back to an empty
 * string when no main element is set. Only CoreElement is visible in the grid. Text is limited to
 * 500 characters.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using Zenleza.OC.Design.Interview;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes.LayoutElementExtenderProperties
{
    /// <summary>
    /// Properties-Wrapper for the label layout element.
    /// </summary>
    public class LabelLayoutElementProperties : AbstractCommandSupportingProperties, ILayoutElementExtenderProperties
    {
        /// <summary>
        /// Backs LabelElement and holds the label layout element passed to the constructor.
        /// </summary>
        private LabelLayoutElement _labelElement;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="labelLayoutElement">neccessary BusinessLogic-Object</param>
        /// <param name="commandStack">neccessary for changes and undo/redo command handling</param>
        public LabelLayoutElementProperties(LabelLayoutElement labelLayoutElement, Design.Common.LegacyFramework.CommandStack commandStack)
            : base(commandStack)
        {
            LabelElement = labelLayoutElement;
        }

        [Browsable(false)]
        public LabelLayoutElement LabelElement
        {
            set
            {
                _labelElement = value;
            }
            get
            {
                return _labelElement;
            }
        }


        #region ILayoutElementExtenderProperties Members


        /// <summary>
        /// Returns the label extender itself, not its main element.
        /// </summary>
        ILayoutExtenderElement ILayoutElementExtenderProperties.Parent
        {
            get { return LabelElement; }
        }

        #endregion

        #region properties visible in propertygrid

        #region LayoutElement properties

        [LocalizedCategory("BasicData")]
        [LocalizedName("CoreElement_txt", typeof(ElementProperties))]
        [LocalizedDescription("CoreElement_desc", typeof(ElementProperties))]
        [TypeConverter(typeof(LabelLayoutExtenderCoreElementTypeConverter))]
        public ILayoutable CoreElement
        {
            get
            {
                // There is no null check, so LabelElement must be set before the grid reads this
                // property.
                return LabelElement.BaseElement;
            }
            set
            {
                // The target is the label extender's "BaseElement" member, so the change can be
                // undone from the command stack.
                _ExecuteCommand(new SetValueCommand(LabelElement, value, "BaseElement"));
            }
        }

        [Browsable(false)]
        public string Text
        {
            get
            {
                if (LabelElement.BaseElement != null)
                    return LabelElement.BaseElement.Text;

                return string.Empty; 
            }
            set
            {
                // The length is checked before the main element, so a 501-character value is
                // refused even when nothing would be written. A value of exactly 500 characters
                // passes.
                if (value.Length > 500)
                {
                    throw new InvalidDataException("Length can not be longer than 500 characters.");
                }

                // With no main element set, a valid value is dropped and no command runs.
                if (LabelElement.BaseElement != null)
                    _ExecuteCommand(new SetValueCommand(LabelElement.BaseElement, value, "Text"));
            }
        }



        #endregion



        #region Styling and positioning properties

        [Browsable(false)]
        public string Styles
        {
            get
            {
                // The cast throws if the main element does not implement IUsesLabelExtender.
                if (LabelElement.BaseElement != null)
                    return ((Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces.IUsesLabelExtender)LabelElement.BaseElement).LabelStyles;

                return string.Empty;
            }
            set
            {
                // Writes go to the main element under the member name "LabelStyles", the same
                // value that reads come from.
                if (LabelElement != null && LabelElement.BaseElement != null)
                    _ExecuteCommand(new SetValueCommand(LabelElement.BaseElement, value, "LabelStyles"));
            }
        }

        #endregion

        #endregion
    }
}
