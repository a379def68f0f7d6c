/*
 * Contract for a conversion step over an XML layout document and a layoutable container; it
 * returns nothing.
 */
namespace Zenleza.OC.OCMS.InterviewEditor.LegacyLayoutConversion
{
    #region

    using System;
    using System.Xml;

    using Zenleza.OC.Design.Interview.Interface.Layout;

    #endregion

    public interface IPreprocessor
    {
        void Convert(
            XmlDocument layout,
            ILayoutableContainer container);
    }
}
