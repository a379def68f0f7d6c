using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Zenleza.OC.SchemaFunctionality.SchemaTransformations
{
    /// <summary>
    /// The main purpose of the class is to create the conversion methods from C#/.Net build-in type instance data value to Xml type values.
    /// </summary>
    public class ConvertToXmlDataTypes
    {
        #region Constants

        /// <summary>
        /// Output patterns follow the XSD lexical forms; they are passed to ToString without a
        /// culture, and the ':' and '-' in them are literal characters here.
        /// </summary>
        private readonly string xmlDateFormat = "yyyy-MM-dd";
        /// <summary>
        /// Carries no fraction and no zone suffix, so milliseconds and any offset of the parsed
        /// value are dropped.
        /// </summary>
        private readonly string xmlDateTimeFormat = "yyyy-MM-ddTHH:mm:ss";
        private readonly string xmlTimeFormat = "HH:mm:ss";
        
        #endregion

        #region Member Variables
        
        /// <summary>
        /// Used only to read input text; the output is always culture-neutral XSD text.
        /// </summary>
        private readonly CultureInfo internalCultureInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ConvertToXmlDataTypes"/>
        /// </summary>
        /// <param name="cultureInfoString">The culture Info String</param>
        /// <exception cref="CultureNotFoundException">The exception is thrown when the cultureInfoString does not include supported string value present in the system.</exception>
        /// <seealso cref="CultureInfo"/>
        public ConvertToXmlDataTypes(string cultureInfoString)
        {           
            // Throws CultureNotFoundException for an unknown culture name.
            this.internalCultureInfo = new CultureInfo(cultureInfoString);            
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ConvertToXmlDataTypes"/>
        /// </summary>
        /// <param name="cultureInfoObject">The culture Info Object</param>
        public ConvertToXmlDataTypes(CultureInfo cultureInfoObject)
        {
            // No null check here, so a null culture only fails on the first Format call.
            this.internalCultureInfo = cultureInfoObject;            
        }

        #endregion

        #region Methods

        #region Convert To Xml data types
        /// <summary>
        /// Convert the value to a Boolean value valid in xml. ("1", "0", "true", "false"), This is not a general Boolean Format Method.
        /// </summary>
        /// <param name="inputData">Input value e.g "true", "yes" or "no", "false", "1" and "0", all other values are rejected.</param>
        /// <returns>A xml instance boolean value, i.e. "true" or "false".</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Boolean value can not be converted to corresponding generic Boolean value.</exception>
        public string FormatBoolean(string inputData)
        {
            // ToLower uses the current thread culture, not internalCultureInfo; a null input
            // throws NullReferenceException here, outside any wrapper.
            var tempString = inputData.ToLower();
            // The input is not trimmed, so " true" is rejected.
            if ((tempString == "true") || (tempString == "yes") || (tempString == "1"))
                return "true";
            if ((tempString == "false") || (tempString == "no") || (tempString == "0"))
                return "false";

            string exceptionString = string.Format("The boolean input data: {0} can not be converted to a boolean value!" , inputData);
            throw new XmlDataConversionException(exceptionString);

        }

        /// <summary>
        /// simply returns the Xml Format, since the input data value given is in the format of C# DateTime object.
        /// </summary>
        /// <param name="inputData">An input data string</param>
        /// <returns>A Xml Format String value.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Date time value can not be converted to corresponding generic DateTime value.</exception>        
        public string FormatDateTime(string inputData)
        {
            DateTime dateTimeInAll;
            try
            {
                DateTimeFormatInfo info = internalCultureInfo.DateTimeFormat;
                // Parses with the configured culture, so the day/month order follows it:
                // "02/03/2020" is 2 March for en-GB and February 3 for en-US.
                dateTimeInAll = DateTime.Parse(inputData, info);
                return dateTimeInAll.ToString(xmlDateTimeFormat, CultureInfo.InvariantCulture);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The DateTime input data: {0} can not be converted to a valid xml Date Time value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// simply returns the Xml Format value.
        /// </summary>
        /// <param name="inputData">An input data string</param>
        /// <returns>A Xml Format String value.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Date value can not be converted to corresponding generic System.DateTime value.</exception>        
        public string FormatDate(string inputData)
        {
            DateTime dateTimeInAll;
            try
            {
                DateTimeFormatInfo info = internalCultureInfo.DateTimeFormat;
                // A time-only string still parses and takes today's date, so "10:30" yields
                // today's date.
                dateTimeInAll = DateTime.Parse(inputData, info);
                return dateTimeInAll.ToString(xmlDateFormat, CultureInfo.InvariantCulture);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The Date input data: {0} can not be converted to a valid xml Date value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Convert the input data to corresponding Xml time format value.
        /// </summary>
        /// <param name="inputData">an input data string</param>
        /// <returns>A Xml Format String.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Time value can not be converted to corresponding generic DateTime value.</exception>        
        public string FormatTime(string inputData)
        {
            DateTime dateTimeInAll;
            try
            {
                DateTimeFormatInfo info = internalCultureInfo.DateTimeFormat;
                // A date-only string parses to midnight and yields "00:00:00".
                dateTimeInAll = DateTime.Parse(inputData, info);
                return dateTimeInAll.ToString(xmlTimeFormat, CultureInfo.InvariantCulture);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The Time input data: {0} can not be converted to a valid xml Time value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Convert the given string value to corresponding xml Integer value.
        /// </summary>
        /// <param name="inputData">an input data string</param>
        /// <returns>A Xml Format String.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Integer value can not be converted to corresponding generic int value.</exception>
        public string FormatInteger(string inputData)
        {
            int result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                // Int32.Parse with default styles allows a leading sign and surrounding whitespace
                // but no group separators, so "1,000" in en-US throws.
                result = Int32.Parse(inputData, info);
                // XmlConvert writes culture-invariant digits, so the result is valid XSD
                // regardless of the input culture.
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The Integer input data: {0} can not be converted to a valid xml Integer value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Convert the given string value to corresponding xml UnSignedInteger value.
        /// </summary>
        /// <param name="inputData">an input data string</param>
        /// <returns>A Xml Format String.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml UnSigned Integer value can not be converted to corresponding generic UInt32 value.</exception>
        public string FormatUnSignedInteger(string inputData)
        {
            uint result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = UInt32.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The UnSignedInteger input data: {0} can not be converted to a valid xml UnSignedInteger value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Convert the Given String value to a xml NonNegativeInteger value.
        /// </summary>
        /// <param name="inputData">an input data string</param>
        /// <returns>A Xml Format String.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Non Negative Integer value can not be converted to corresponding generic int value.</exception>
        public string FormatNonNegativeInteger(string inputData)
        {
            
            // A textual check done before parsing; it is case- and culture-independent, so "-0" is
            // rejected here even though zero is non-negative. A null input throws
            // NullReferenceException outside the wrapper.
            if (inputData.StartsWith("-"))
            {
                var exceptionStr = string.Format("The NonNegativeInteger input data: {0} can not be converted to a valid xml NonNegativeInteger value!", inputData);
                throw new XmlDataConversionException(exceptionStr);
            }
            int result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                // A leading space or a culture-specific negative sign is not "-", so such input
                // passes the prefix check and parses as negative; it is rejected here.
                result = Int32.Parse(inputData, info);
                if (result < 0)
                {
                    var exceptionStr = string.Format("The NonNegativeInteger input data: {0} can not be converted to a valid xml NonNegativeInteger value!", inputData);
                    throw new XmlDataConversionException(exceptionStr);
                }
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The NonNegativeInteger input data: {0} can not be converted to a valid xml NonNegativeInteger value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Convert the Given String value to a NonPositiveInteger xml value.
        /// </summary>
        /// <param name="inputData">an input data string</param>
        /// <returns>A Xml Format String.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml NonPositive Integer value can not be converted to corresponding generic int value.</exception>
        public string FormatNonPositiveInteger(string inputData)
        {
            // Zero, or a value that starts with "-", is non-positive; "-0" is written as "0".
            if (!inputData.StartsWith("-") && inputData != "0")
            {
                var exceptionStr = string.Format("The NonPositiveInteger input data: {0} can not be converted to a valid xml NonPositiveInteger value!", inputData);
                throw new XmlDataConversionException(exceptionStr);
            }
            int result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Int32.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The NonPositiveInteger input data: {0} can not be converted to a valid xml NonPositiveInteger value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// implements function to convert a decimal value to a xml decimal value.
        /// </summary>
        /// <param name="inputData">a string representation of a decimal value</param>
        /// <returns>An xml decimal value</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Decimal value can not be converted to corresponding generic decimal value.</exception>
        public string FormatDecimal(string inputData)
        {
            decimal result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                // The culture decides the decimal separator, so "1,5" under a comma-decimal
                // culture becomes "1.5".
                result = Decimal.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The Decimal input data: {0} can not be converted to a valid xml Decimal value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// implenets method to convert input data Float, to a floating point number.
        /// </summary>
        /// <param name="inputData">A string expressing a floating number in internal format</param>
        /// <returns>Returns the 'external' floating point number format.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Float value can not be converted to corresponding generic float value.</exception>
        public string FormatFloat(string inputData)
        {
            float result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Single.Parse(inputData, info);
                // Float keeps about 7 significant digits, so a longer input is rounded before it
                // is written.
                return XmlConvert.ToString(result);
            }
            catch (Exception exception)
            {
                string exceptionString = string.Format("The Float input data: {0} can not be converted to a valid xml Float value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }            
        }

        /// <summary>
        /// Converts the given string values to a valid xml double value.
        /// </summary>
        /// <param name="inputData">a string expressing double.</param>
        /// <returns>Returns the formated double value.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Double value can not be converted to corresponding generic Double value.</exception>
        public string FormatDouble(string inputData)
        {
            double result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Double.Parse(inputData, info);
                // XmlConvert writes infinity as "INF" and "-INF", matching the XSD lexical form.
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The Double input data: {0} can not be converted to a valid xml Double value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Converts the given Name to a valid xml Name 
        /// </summary>
        /// <param name="inputData">a string value.</param>
        /// <returns>a valid string.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Name value can not be converted to corresponding generic Name value.</exception>
        public string FormatName(string inputData)
        {
            try
            {                                
                // The value is returned unchanged; nothing is escaped or repaired.
                return XmlConvert.VerifyName(inputData);
            }
            catch (Exception exception)
            {
                string exceptionString = string.Format("The Name input data: {0} can not be converted to a valid xml Name value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Converts the given string value to a valid NcName 
        /// </summary>
        /// <param name="inputData">a string value.</param>
        /// <returns>a valid string.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml NCName value can not be converted to corresponding generic Name value.</exception>
        public string FormatNCName(string inputData)
        {
            try
            {
                // Also used for xs:ID, IDREF and ENTITY, since those share NCName's lexical rules.
                return XmlConvert.VerifyNCName(inputData);
            }
            catch (Exception exception)
            {
                string exceptionString = string.Format("The Name input data: {0} can not be converted to a valid xml Name value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Converts the given string value to a valid long value.
        /// </summary>
        /// <param name="inputData">a long value expressed as a string.</param>
        /// <returns>the long value expressed as a string.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Long value can not be converted to corresponding generic long value.</exception>
        public string FormatLong(string inputData)
        {
            long result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Int64.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The long input data: {0} can not be converted to a valid xml Long value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Converts the given string value to valid unsigned long value.
        /// </summary>
        /// <param name="inputData">An unsigned long value expressed as a string.</param>
        /// <returns>the unsigned long value expressed as a string.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml UnSignedLong value can not be converted to corresponding generic ulong value.</exception>
        public string FormatUnSignedLong(string inputData)
        {
            ulong result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = UInt64.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The UnSignedLong input data: {0} can not be converted to a valid xml UnSignedLong value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// converts the given string value representing a short value to a valid Xml short value.
        /// </summary>
        /// <param name="inputData">a short value expressed as a string.</param>
        /// <returns>the short value expressed as a string.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Short value can not be converted to corresponding generic short value.</exception>
        public string FormatShort(string inputData)
        {
            short result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Int16.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The short input data: {0} can not be converted to a valid xml short value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Converts the given String data to a unsigned short value.
        /// </summary>
        /// <param name="inputData">unsigned short value expressed as a string.</param>
        /// <returns>the unsigned short value expressed as a string.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml UnSignedShort value can not be converted to corresponding generic ushort value.</exception>
        public string FormatUnSignedShort(string inputData)
        {
            ushort result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = UInt16.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The UnSignedShort input data: {0} can not be converted to a valid xml UnSignedShort value! Error message: {1}", inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// implements functionality converting to Xml byte value. i.e. a byte value expressed as a string
        /// </summary>
        /// <param name="inputData">Input any string representation of a byte.</param>
        /// <returns>A string representing a valid xml byte value.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml Byte value can not be converted to corresponding generic byte value.</exception>
        public string FormatByte(string inputData)
        {
            // Parsed as Int16 so values from -128 to 127 fit and out-of-range values reach the
            // check below instead of failing inside Parse.
            short result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Int16.Parse(inputData, info);
                if (result < -128 || result > 127)
                {
                    string exceptionString = string.Format("The byte input data: {0} can not be converted to a valid xml byte value!" +
                                                           "A valid Xml byte value should be in between -128 and 127."
                        , inputData);
                    // This exception is caught by the catch below and rewrapped, so the caller
                    // sees the generic message with this text embedded.
                    throw new XmlDataConversionException(exceptionString);
                }
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The byte input data: {0} can not be converted to a valid xml byte value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// Converts the given value to a valid unsigned byte value, which has a range from 0 to 255.
        /// </summary>
        /// <param name="inputData">Input data value for unsigned byte expressed as a string.</param>
        /// <returns>A valid unsigned byte value expressed as a string.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml UnSignedByte value can not be converted to corresponding generic byte value.</exception>
        public string FormatUnSignedByte(string inputData)
        {
            byte result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Byte.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The UnSignedByte input data: {0} can not be converted to a valid xml UnSignedByte value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// implements functionality to convert to xml NegativeInteger value.
        /// </summary>
        /// <param name="inputData">Integer value expressed as a string, the string must be started with - sign for the result value to be a valid negative integer.</param>
        /// <returns>A valid string format of Xml NegativeInteger.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml NegativeInteger value can not be converted to corresponding generic int value.</exception>
        public string FormatNegativeInteger(string inputData)
        {
            // Text test only; "-0" passes this check and then parses to 0, which is written out
            // although zero is not negative.
            if (!inputData.StartsWith("-"))
            {
                var exceptionStr = string.Format("The NegativeInteger input data: {0} can not be converted to a valid xml NegativeInteger value! The value should starts with - sign.",
                                                 inputData);
                throw new XmlDataConversionException(exceptionStr);
            }
            int result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Int32.Parse(inputData, info);
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                string exceptionString = string.Format("The NegativeInteger input data: {0} can not be converted to a valid xml NegativeInteger value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        /// <summary>
        /// implements functionality to convert to xml PositiveInteger value.
        /// </summary>
        /// <param name="inputData">Integer value expressed as a string, the value must be greater than 0.</param>
        /// <returns>A valid string format of Xml PositiveInteger.</returns>
        /// <exception cref="XmlDataConversionException">The exception is thrown when Xml PositiveInteger value can not be converted to corresponding generic int value.</exception>
        public string FormatPositiveInteger(string inputData)
        {            
            int result;
            try
            {
                NumberFormatInfo info = internalCultureInfo.NumberFormat;
                result = Int32.Parse(inputData, info);
                // Zero and negative values are rejected after parsing, unlike the negative
                // variants, which check the leading "-" in the text.
                if (result <= 0)
                {
                    var exceptionString = string.Format("The PositiveInteger input data: {0} can not be converted to a valid xml PositiveInteger value! The value should be greater than 0."
                        , inputData);
                    // This is caught by the catch below and rewrapped with a second message.
                    throw new XmlDataConversionException(exceptionString);
                }
                return XmlConvert.ToString(result);
            }
            catch(Exception exception)
            {
                var exceptionString = string.Format("The PositiveInteger input data: {0} can not be converted to a valid xml NegativeInteger value! Error message: {1}"
                    , inputData, exception.Message);
                throw new XmlDataConversionException(exceptionString);
            }
        }

        #endregion

        #endregion
    }

}
