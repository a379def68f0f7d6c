/*
 * Exposes a selector layout element to the property grid. Its only visible property, CoreElement,
 * reads the selector's main element and changes it through an undoable SetValueCommand on the
 * command stack. The explicit Parent member gives the wrapped selector element to code that uses
 * the ILayoutElementExtenderProperties interface.
 */
using System.ComponentModel;
using System.Drawing.Design;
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
    /// Properties-Wrapper for the selector layout element.
    /// </summary>
    public class SelectorLayoutElementProperties : AbstractCommandSupportingProperties, ILayoutElementExtenderProperties
    {
        /// <summary>
        /// Backs SelectorElement and is set once, from the constructor argument.
        /// </summary>
        private SelectorLayoutElement _selectorLayoutElement;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="selectorLayoutElement">neccessary BusinessLogic-Object</param>
        /// <param name="commandStack">neccessary for changes and undo/redo command handling</param>
        public SelectorLayoutElementProperties(SelectorLayoutElement selectorLayoutElement, Design.Common.LegacyFramework.CommandStack commandStack)
            : base(commandStack)
        {
            // The constructor only stores the element and does not check it, so a null argument
            // causes errors later, on the first read of CoreElement.
            SelectorElement = selectorLayoutElement;
        }


        /// <summary>
        /// Hidden from the grid so that users edit the selector through CoreElement and not as a
        /// nested object.
        /// </summary>
        [Browsable(false)]
        public SelectorLayoutElement SelectorElement
        {
            get
            {
                return _selectorLayoutElement;
            }
            set
            {
                _selectorLayoutElement = value;
            }
        }
        #region properties visible in propertygrid

        #region LayoutElement properties

        /// <summary>
        /// The type converter decides how the grid shows the chosen main element and which values
        /// it offers.
        /// </summary>
        [LocalizedCategory("BasicData")]
        [LocalizedName("CoreElement_txt", typeof(ElementProperties))]
        [LocalizedDescription("CoreElement_desc", typeof(ElementProperties))]
        [TypeConverter(typeof(SelectorLayoutExtenderCoreElementTypeConverter))]
        public ILayoutable CoreElement
        {
            get
            {
                // Reads SelectorElement without a null check.
                return SelectorElement.BaseElement;
            }
            set
            {
                // The command changes the selector's "BaseElement" member, so the edit can be
                // undone.
                _ExecuteCommand(new SetValueCommand(SelectorElement, value, "BaseElement"));
            }
        }

        /// <summary>
        /// Returns the selector element itself as the interface's parent.
        /// </summary>
        ILayoutExtenderElement ILayoutElementExtenderProperties.Parent
        {
            get { return SelectorElement; }
        }

        #endregion

        #endregion
    }
}
