using System;
using System.Data.SqlTypes;
using System.Globalization;

namespace Zenleza.OC.Shared.Logging
{
	/// <summary>
	/// Summary description for DateTimeUtilities.
	/// </summary>
	public class DateTimeUtilities
	{
        /// <summary>
        /// Creates a new instance of DateTimeUtilities
        /// </summary>
		private DateTimeUtilities()
		{}
        
        private static readonly DateTimeFormatInfo dateTimeFormatInfo = DateTimeFormatInfo.InvariantInfo;
        /// <summary>
        /// Accepts 0 to 7 fractional digits, the same set GetZenlezaUtcDateTimeFormat produces.
        /// Parsing is exact, so an offset such as +02:00 instead of Z is rejected.
        /// </summary>
        private static readonly string[] expectedFormats = new string[] { ZenlezaUtcDateTimeFormat, "yyyy-MM-ddTHH:mm:ss.fZ", "yyyy-MM-ddTHH:mm:ss.ffZ", "yyyy-MM-ddTHH:mm:ss.fffZ", "yyyy-MM-ddTHH:mm:ss.ffffZ", "yyyy-MM-ddTHH:mm:ss.fffffZ", "yyyy-MM-ddTHH:mm:ss.ffffffZ", "yyyy-MM-ddTHH:mm:ss.fffffffZ" };
		/// <summary>
		/// Gets the UniveaDateTimeformat as a string, to be used for string conversions of Dattimes
		/// </summary>
		public static string ZenlezaUtcDateTimeFormat
		{
			get
			{
				return GetZenlezaUtcDateTimeFormat(0);
			}
		}


	    /// <summary>
	    /// Gets the Outbox Utc Date Time Format.
	    /// </summary>
	    public static string OutboxUtcDateTimeFormat
	    {
	        get
	        {
	            // Three fractional digits, so milliseconds.
	            return GetZenlezaUtcDateTimeFormat(3); 
	        }
	    }
		/// <summary>
		/// Get the current datetime.utcnow as a standard string based on the universal DateTime format
		/// </summary>
		/// <returns> A UTC DateTime in the format of Universal format</returns>
		public static string GetCurrentUtcDateTimeString()
		{

			return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(0), dateTimeFormatInfo);

		}

		/// <summary>
		/// Get the current datetime.utcnow as a standard string based on the universal DateTime format
		/// </summary>
		/// <returns> A UTC DateTime in the format of Universal format</returns>
		public static string GetCurrentUtcDateTimeString(int numberOfPrecisionDigits)
		{
			switch(numberOfPrecisionDigits)
			{
				case 0:
					return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(0), dateTimeFormatInfo);
				case 1:
				return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(1), dateTimeFormatInfo);
				case 2:
				return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(2), dateTimeFormatInfo);
				case 3:
				return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(3), dateTimeFormatInfo);
				case 4:
				return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(4), dateTimeFormatInfo);
				case 5:
				return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(5), dateTimeFormatInfo);
				case 6:
				return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(6), dateTimeFormatInfo);
				case 7:
				return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(7), dateTimeFormatInfo);
				default:
					return DateTime.UtcNow.ToString(GetZenlezaUtcDateTimeFormat(0), dateTimeFormatInfo);
			
			}
		}


		/// <summary>
		/// Get a UTC DateTime for a Universe DateTime string
		/// </summary>
		/// <param name="dateTime">any UTC or local DateTime</param> 
		/// <returns> A UTC DateTime in the format of Universal format</returns>
		public static string GetUtcDateTimeString(DateTime dateTime)
		{
			
			// A value with Kind Unspecified is treated as local time and converted to UTC; one
			// already marked Utc is left unchanged.
			return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(0), dateTimeFormatInfo);
		
		}

		/// <summary>
		/// Get a UTC DateTime for a DateTime string
		/// </summary>
		/// <param name="dateTime">any UTC or local DateTime</param> 
		/// <returns> A UTC DateTime in the format of Universal format</returns>
		public static string GetUtcDateTimeString(DateTime dateTime, int numberOfPrecisionDigits)
		{
			switch(numberOfPrecisionDigits)
			{
				case 0:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(0), dateTimeFormatInfo);
				case 1:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(1), dateTimeFormatInfo);
				case 2:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(2), dateTimeFormatInfo);
				case 3:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(3), dateTimeFormatInfo);
				case 4:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(4), dateTimeFormatInfo);
				case 5:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(5), dateTimeFormatInfo);
				case 6:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(6), dateTimeFormatInfo);
				case 7:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(7), dateTimeFormatInfo);
				default:
					return dateTime.ToUniversalTime().ToString(GetZenlezaUtcDateTimeFormat(0), dateTimeFormatInfo);
			}
		}

		/// <summary>
		/// Parses a string as an Universe DateTime 
		/// </summary>
		/// <param name="RmDateTimeString">Input string to converted to a Datetime</param> 
		/// <returns> A DateTime equivalent of the input string using the invariant culture</returns>
		public static DateTime ParseRMDateTimeString(string RmDateTimeString)
		{
			if(RmDateTimeString == null || RmDateTimeString == string.Empty)
			{
				throw new ArgumentException("Value cannot be null or empty", "RmDateTimeString");
			}
			
			try
			{
                // DateTimeStyles.None returns Kind Unspecified for the literal Z, so the result is
                // not marked as UTC.
                return DateTime.ParseExact(RmDateTimeString, expectedFormats, dateTimeFormatInfo, DateTimeStyles.None);
			}
			catch(FormatException exp)
			{
				// A FormatException is wrapped so the message carries the offending input; other
				// exceptions are rethrown.
				throw new ApplicationException("The input string "+ RmDateTimeString+"  is not recognized as  valid Datetime  according to Zenleza DateTime format.",exp);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		
		}


		/// <summary>
		/// Parses a string as an Universe DateTime 
		/// </summary>
		/// <param name="RmDateTimeString">Input string to converted to a Datetime</param> 
		/// <returns> A UTC DateTime equivalent of the input string using the invariant culture</returns>
		public static DateTime ParseRMDateTimeStringToUtc(string RmDateTimeString)
		{
			if(RmDateTimeString == null || RmDateTimeString == string.Empty)
			{
				throw new ArgumentException("Value cannot be null or empty", "RmDateTimeString");
			}
			
			DateTime parsedDateTime;
			try
			{
                // ToUniversalTime treats the Unspecified value from ParseExact as local time and
                // shifts it by the machine's UTC offset. Example: "2020-01-01T12:00:00Z" on a
                // UTC+2 machine gives 10:00.
                parsedDateTime = DateTime.ParseExact(RmDateTimeString, expectedFormats, dateTimeFormatInfo, DateTimeStyles.None).ToUniversalTime();
			}
			catch(FormatException exp)
			{
				throw new ApplicationException("The input string "+ RmDateTimeString+"  is not recognized as  valid Datetime  according to Zenleza DateTime format.",exp);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return parsedDateTime;
		}
		
		/// <summary>
		/// Get UTC DateTime format for any UTC DateTime, in whole seconds.
		/// </summary>
		public static string GetZenlezaUtcDateTimeFormat()
		{
			return GetZenlezaUtcDateTimeFormat(0);
		}

		/// <summary>
		/// Get UTC DateTime format for any UTC DateTime
		/// </summary>
		/// <param name="numberOfPrecisionDigits">The number of fractional second digits.</param>
		/// <returns>The format string.</returns>
		public static string GetZenlezaUtcDateTimeFormat(int numberOfPrecisionDigits)
		{
			// Any value outside 0..7, negatives included, falls back to whole seconds. Example: 3
			// gives "2020-01-01T12:00:00.123Z".
			switch(numberOfPrecisionDigits)
			{
				case 0:
					return "yyyy-MM-ddTHH:mm:ssZ";
				case 1:
					return "yyyy-MM-ddTHH:mm:ss.fZ";
				case 2:
					return "yyyy-MM-ddTHH:mm:ss.ffZ";
				case 3:
					return "yyyy-MM-ddTHH:mm:ss.fffZ";
				case 4:
					return "yyyy-MM-ddTHH:mm:ss.ffffZ";
				case 5:
					return "yyyy-MM-ddTHH:mm:ss.fffffZ";
				case 6:
					return "yyyy-MM-ddTHH:mm:ss.ffffffZ";
				case 7:
					return "yyyy-MM-ddTHH:mm:ss.fffffffZ";
				default:
					return "yyyy-MM-ddTHH:mm:ssZ";
			}
		}

	}
}
