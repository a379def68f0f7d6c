/*
 * Exposes a description layout element to the property grid and sends each change through the
 * command stack, so changes can be undone. CoreElement selects the main element the description
 * belongs to. Description and Styles read from that main element and write to it, returning an
 * empty string when no main element is set. The grid only shows CoreElement, because the other
 * members are marked as not browsable. The explicit Parent member returns the wrapped element to
 * code that works with the ILayoutElementExtenderProperties interface.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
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
    /// Properties-Wrapper for the description layout element.
    /// </summary>
    public class DescriptionLayoutElementProperties : AbstractCommandSupportingProperties, ILayoutElementExtenderProperties
    {
        /// <summary>
        /// Backs DescriptionElement and holds the description layout element passed to the
        /// constructor.
        /// </summary>
        private DescriptionLayoutElement _labelElement;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="descriptionLayoutElement">neccessary BusinessLogic-Object</param>
        /// <param name="commandStack">neccessary for changes and undo/redo command handling</param>
        public DescriptionLayoutElementProperties(DescriptionLayoutElement descriptionLayoutElement, Design.Common.LegacyFramework.CommandStack commandStack)
            : base(commandStack)
        {
            DescriptionElement = descriptionLayoutElement;
        }

        [Browsable(false)]
        public DescriptionLayoutElement DescriptionElement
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
        /// Returns the wrapped description element itself, so callers that use the interface reach
        /// the extender element and not its main element.
        /// </summary>
        ILayoutExtenderElement ILayoutElementExtenderProperties.Parent
        {
            get { return DescriptionElement; }
        }

        #endregion

        #region properties visible in propertygrid

        #region LayoutElement properties

        [LocalizedCategory("BasicData")]
        [LocalizedName("CoreElement_txt", typeof(ElementProperties))]
        [LocalizedDescription("CoreElement_desc", typeof(ElementProperties))]
        [TypeConverter(typeof(DescriptionLayoutExtenderCoreElementTypeConverter))]
        public ILayoutable CoreElement
        {
            get
            {
                // Reads DescriptionElement without a null check, so a wrapper whose element is
                // null throws here.
                return DescriptionElement.BaseElement;
            }
            set
            {
                // The command changes the extender's "BaseElement" member, so switching the main
                // element goes on the command stack like every other edit.
                _ExecuteCommand(new SetValueCommand(DescriptionElement, value, "BaseElement"));
            }
        }

        [Browsable(false)]
        public string Description
        {
            get
            {
                // With no main element chosen, the getter returns an empty string instead of null.
                if (DescriptionElement.BaseElement != null)
                    return DescriptionElement.BaseElement.Description;

                return string.Empty;
            }
            set
            {
                // When no main element is set, the assignment is dropped without an error and no
                // command is run.
                if (DescriptionElement.BaseElement != null)
                    _ExecuteCommand(new SetValueCommand(DescriptionElement.BaseElement, value, "Description"));
            }
        }



        #endregion



        #region Styling and positioning properties

        [Browsable(false)]
        public string Styles
        {
            get
            {
                // The cast throws if the main element does not implement IUsesDescriptionExtender,
                // so CoreElement must only point at elements that do.
                if (DescriptionElement.BaseElement != null)
                    return ((Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces.IUsesDescriptionExtender)DescriptionElement.BaseElement).DescriptionStyles;

                return string.Empty;
            }
            set
            {
                // The command targets the main element through IUsesDescriptionExtender with the
                // member name "DescriptionStyles", the same member the getter reads. A change to
                // either name must keep them matching.
                if (DescriptionElement != null && DescriptionElement.BaseElement != null)
                    _ExecuteCommand(new SetValueCommand((Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces.IUsesDescriptionExtender)DescriptionElement.BaseElement, value, "DescriptionStyles"));
            }
        }

        #endregion

        #endregion
    }
}
