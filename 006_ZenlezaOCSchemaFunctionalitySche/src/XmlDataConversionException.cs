/*
 * Represents a failure to convert XML instance data into a variable value, as an
 * ApplicationException subtype. Its four constructors include the protected serialization
 * constructor that [Serializable] needs in order to rebuild the exception.
 */
using System;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
	/// <summary>
    /// Exception for converting Xml instance data to project variable value.
    /// </summary>
    [Serializable]
    class XmlDataConversionException:ApplicationException
    {
        #region Constructors
    
        public XmlDataConversionException()
        {
        }

        public XmlDataConversionException(string msg) : base(msg)
        {
        }

        public XmlDataConversionException(string msg, Exception innerException) : base(msg, innerException)
        {
        }

        protected XmlDataConversionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
