/*
 * Rejects form data of a type that is not handled, putting the type name into the resource
 * description and keeping it for the FormdataType getter.
 */
namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    using Zenleza.OC.Design.Common.Properties;

    /// <summary>
    /// Formulardaten des angegebenen Typs werden nicht unterstützt.
    /// </summary>
    public class UnsupportedFormdataException : OcmsFriendlyException
    {
        /// <summary>
        /// The formdata type.
        /// </summary>
        private readonly string _formdataType;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnsupportedFormdataException"/> class.
        /// </summary>
        /// <param name="formdataType">
        /// The formdata type.
        /// </param>
        public UnsupportedFormdataException(string formdataType) : base(Resources.UnsupportedFormdataExceptionTitle, string.Format(Resources.UnsupportedFormdataExceptionDescription, formdataType))
        {
            // Runs after the base message has been formatted; a null type throws
            // ArgumentNullException instead of producing this exception, so FormdataType is never
            // null.
            if (formdataType == null)
            {
                throw new ArgumentNullException("formdataType");
            }

            this._formdataType = formdataType;
        }

        /// <summary>
        /// Gets the formdata type.
        /// </summary>
        public string FormdataType
        {
            get
            {
                return this._formdataType;
            }
        }
    }
}
