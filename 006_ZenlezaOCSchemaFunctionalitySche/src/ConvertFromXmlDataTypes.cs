using System;
using System.Globalization;
using System.Xml;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    /// <summary>
    /// Converts lexical values read from an XML instance into display text for the culture given at
    /// construction. Every method either returns text or throws XmlDataConversionException, so
    /// callers only need to handle that one exception type.
    /// </summary>
    public class ConvertFromXmlDataTypes
    {

        #region Member Variables

        /// <summary>
        /// Never null after construction, so the Format methods can use its DateTimeFormat and
        /// NumberFormat without checking.
        /// </summary>
        private readonly CultureInfo internalCultureInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ConvertFromXmlDataTypes"/>
        /// </summary>
        /// <param name="cultureInfoObject">The culture Info Object</param>
        /// <exception cref="ArgumentNullException">The exception is thrown when the cultureInfoObject is null.</exception>
        public ConvertFromXmlDataTypes(CultureInfo cultureInfoObject)
        {
            // Rejects null here so a missing culture fails at construction instead of inside a
            // later Format call.
            if (cultureInfoObject == null) { throw new ArgumentNullException("cultureInfoObject"); }
            this.internalCultureInfo = cultureInfoObject;
        }

        #endregion

        #region Methods

        #region Format Methods

        /// <summary>
        /// Format a DateTime.
        /// </summary>
        /// <param name="inputData">InputData.</param>
        /// <returns>Formatted Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatDateTime(string inputData)
        {
            DateTime convertedDateTimeValue;
            try
            {
                // Unspecified keeps the clock time as written and drops any zone offset, so
                // "2020-01-02T10:00:00+05:00" displays as 10:00 and is not shifted to local time.
                convertedDateTimeValue = XmlConvert.ToDateTime(inputData, XmlDateTimeSerializationMode.Unspecified);
                // Passing only the DateTimeFormat gives the culture's general pattern, which shows
                // both date and time even when the time part is midnight.
                return convertedDateTimeValue.ToString(internalCultureInfo.DateTimeFormat);                
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The DateTime input data: {0} from Xml instance can not be converted to a valid Date Time value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// 0 or 1 or false or true --> False or True Format a Boolean.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatBoolean(string inputData)
        {                        
            bool intBool;

            try
            {
                // XmlConvert accepts only the XSD lexical forms "true", "false", "1" and "0", with
                // surrounding whitespace allowed; "True" and "yes" throw.
                intBool = XmlConvert.ToBoolean(inputData);                
                // bool.ToString ignores culture and always yields "True" or "False", so "1"
                // becomes "True".
                return intBool.ToString();
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The Boolean input data: {0} from Xml instance can not be converted to a valid Boolean value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }          
        }

        /// <summary>
        /// Format a Decimal.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatDecimal(string inputData)
        {
            decimal convertedDecimalValue;

            try
            {
                // The input must use the XSD lexical form with '.' as the separator, whatever the
                // display culture; "1,5" throws even when the display culture uses a comma.
                convertedDecimalValue = XmlConvert.ToDecimal(inputData);                
                // Only the output is culture-specific; with a comma-decimal culture "1.5" is shown
                // as "1,5".
                return convertedDecimalValue.ToString(internalCultureInfo.NumberFormat);                
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The Decimal input data: {0} from xml instance can not be converted to a valid Decimal value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Format a Double.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatDouble(string inputData)
        {
            double convertedDoubleValue;
            try
            {                
                // XmlConvert also accepts "INF", "-INF" and "NaN", which are then shown using the
                // culture's own infinity and NaN symbols.
                convertedDoubleValue = XmlConvert.ToDouble(inputData);
                return convertedDoubleValue.ToString(internalCultureInfo.NumberFormat); 
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The Double input data: {0} from xml instance can not be converted to a valid Double value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Format a Name.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatName(string inputData)
        {
            try
            {                
                // Returns the input unchanged when it is a valid XML Name; colons are allowed here
                // but not in NCName.
                return XmlConvert.VerifyName(inputData);
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The input data: {0} is not a valid xml Name! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Format a NCName.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatNCName(string inputData)
        {
            try
            {
                // Like VerifyName but rejects any colon, so "a:b" passes FormatName and fails
                // here.
                return XmlConvert.VerifyNCName(inputData);
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The input data: {0} is not a valid xml NCNName! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Format a Integer.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatInteger(string inputData)
        {            
            // xs:integer is unbounded in XSD, but this path accepts only the Int32 range, so
            // values beyond about ±2.1 billion are rejected.
            int intValue = FormatToInteger(inputData);
            return intValue.ToString(internalCultureInfo.NumberFormat);            
        }

        /// <summary>
        /// Format a Non Negative Integer
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatNonNegativeInteger(string inputData)
        {            
            // The range check runs after parsing, so out-of-range text fails in FormatToInteger
            // and only well-formed integers reach the sign test.
            int intValue = FormatToInteger(inputData);

            // Zero is allowed; only values below zero are rejected.
            if (intValue < 0)
            {
                string exceptionString = string.Format("The input data: {0} can not be converted to a valid Non Negative Integer value!", inputData);
                throw new XmlDataConversionException(exceptionString);
            }

            return intValue.ToString(internalCultureInfo.NumberFormat);
        }

        /// <summary>
        /// Format a Non Positive Integer.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatNonPositiveInteger(string inputData)
        {
            int intValue = FormatToInteger(inputData);

            // Zero is allowed; only values above zero are rejected.
            if (intValue > 0)
            {
                string exceptionString = string.Format("The input data: {0} can not be converted to a valid Non Positive Integer value!", inputData);
                throw new XmlDataConversionException(exceptionString);
            }

            return intValue.ToString(internalCultureInfo.NumberFormat);
        }

        /// <summary>
        /// Format a Negative Integer.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatNegativeInteger(string inputData)
        {
            int intValue = FormatToInteger(inputData);

            // Zero is rejected as well, since a negative integer must be below zero.
            if (intValue >= 0)
            {
                string exceptionString = string.Format("The input data: {0} can not be converted to a valid  Negative Integer value!", inputData);
                throw new XmlDataConversionException(exceptionString);
            }

            return intValue.ToString(internalCultureInfo.NumberFormat);
        }

        /// <summary>
        /// Format a Positive Integer.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatPositiveInteger(string inputData)
        {
            int intValue = FormatToInteger(inputData);

            // Zero is rejected as well, so 1 is the smallest accepted value.
            if (intValue <= 0)
            {
                string exceptionString = string.Format("The input data: {0} can not be converted to a valid  Positive Integer value!", inputData);
                throw new XmlDataConversionException(exceptionString);
            }

            return intValue.ToString(internalCultureInfo.NumberFormat);        
        }

        /// <summary>
        /// Format a Long.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatLong(string inputData)
        {            
            long convertedLongValue;

            try
            {
                // Accepts the full Int64 range; values outside it throw and are rewrapped below.
                convertedLongValue = XmlConvert.ToInt64(inputData);                
                return convertedLongValue.ToString(internalCultureInfo.NumberFormat);                
            }
            catch (Exception exception)
            {
                string exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid long value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Format a Short.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatShort(string inputData)
        {
            short convertedShortValue;

            try
            {
                // Values outside -32768..32767 throw inside XmlConvert and are rewrapped below.
                convertedShortValue = XmlConvert.ToInt16(inputData);                
                return convertedShortValue.ToString(internalCultureInfo.NumberFormat);                
            }
            catch (Exception exception)
            {
                string exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid short value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Format an unsigned Byte value ranges from 0 to 255
        /// </summary>
        /// <param name="inputData">Input data</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatUnSignedByte(string inputData)
        {            
            byte convertedByteValue;

            try
            {
                // Negative values and values above 255 throw inside XmlConvert.
                convertedByteValue = XmlConvert.ToByte(inputData);               
                return convertedByteValue.ToString(internalCultureInfo.NumberFormat);                
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid byte value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Format a UnSigned short value ranges from 0 to 65535
        /// </summary>
        /// <param name="inputData">Input value</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatUnsignedShort(string inputData)
        {                        
            ushort convertedShortValue;

            try
            {
                // Values outside 0..65535 throw inside XmlConvert.
                convertedShortValue = XmlConvert.ToUInt16(inputData);                
                return convertedShortValue.ToString(internalCultureInfo.NumberFormat); 
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid unsigned short value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Format a SByte signed byte value ranges from -128 to 127
        /// </summary>
        /// <param name="inputData">Input data</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatSignedByte(string inputData)
        {
            sbyte convertedByteValue;

            try
            {                
                // Values outside -128..127 throw inside XmlConvert.
                convertedByteValue = XmlConvert.ToSByte(inputData);
                return convertedByteValue.ToString(internalCultureInfo.NumberFormat);
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid byte value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Format a unsigned integer.
        /// </summary>
        /// <param name="inputData">Input data</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatUnsignedInteger(string inputData)
        {
            uint convertedIntegerValue;

            try
            {                
                // Values outside 0..4294967295 throw; a leading minus sign is rejected even for
                // "-0" only if XmlConvert rejects it.
                convertedIntegerValue = XmlConvert.ToUInt32(inputData);                
                return convertedIntegerValue.ToString(internalCultureInfo.NumberFormat);
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid unsigned integer value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Shared Int32 parser for the integer variants; it already wraps failures, so callers only
        /// add their sign checks.
        /// </summary>
        private static int FormatToInteger(string inputData)
        {
            int intValue;
            try
            {                
                intValue = XmlConvert.ToInt32(inputData);
                return intValue;
            }
            catch (Exception exception)
            {
                var exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid Integer value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Format a Unsigned Long.
        /// </summary>
        /// <param name="inputData">InputData</param>
        /// <returns>Formated Xsd.Data Type.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml string value can not be converted to corresponding .NET data value.</exception>
        public string FormatUnsignedLong(string inputData)
        {            
            ulong convertedLongValue;

            try
            {
                // Values outside 0..18446744073709551615 throw inside XmlConvert.
                convertedLongValue = XmlConvert.ToUInt64(inputData);                
                return convertedLongValue.ToString(internalCultureInfo.NumberFormat);                
            }
            catch (Exception exception)
            {
                string exceptionString = string.Format("The input data: {0} from xml instance can not be converted to a valid unsigned long value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        #endregion

        #endregion
    }

}
