/*
 * Holds a named server parameter whose setters enforce length limits: the name must be 1 to 250
 * characters, the value 1 to 500, and the description null or at most 2000. The public
 * constructors assign through these setters, so invalid input throws OCServerParameterException
 * during construction.
 */
namespace Zenleza.OC.Core
{
	using System;
	using System.Data.Linq;
	using System.Transactions;
	using System.Data.Linq.SqlClient;

	public class OCServerParameter
	{
		private string parameterDescription;
		private string parameterName;
		private string parameterValue;

		/// <summary>
		/// The private parameterless constructor skips validation and leaves all fields null.
		/// </summary>
		private OCServerParameter() { }

		public OCServerParameter(string name, string value) : this(name, value, null) { }


		public OCServerParameter(string name, string value, string description)
		{
			parameterDescription = null;
			Name = name;
			Value = value;
			Description = description;
		}


		public string Name
		{
			get
			{
				return parameterName;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new OCServerParameterException("Name cannot be null or empty");
				}
				else if (value.Length > 250)
				{
					throw new OCServerParameterException("Name cannot be more than 250 characters");
				}

				parameterName = value;
			}
		}


		public string Value
		{
			get
			{
				return parameterValue;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new OCServerParameterException("Value cannot be null or empty");
				}
				else if (value.Length > 500)
				{
					throw new OCServerParameterException("Value cannot be more than 500 characters");
				}

				parameterValue = value;
			}
		}


		public string Description
		{
			get
			{
				return parameterDescription;
			}
			set
			{
				// Null and empty descriptions are allowed. For example, 2000 characters pass and
				// 2001 throw.
				if (!string.IsNullOrEmpty(value) && value.Length > 2000)
				{
					throw new OCServerParameterException("Description cannot be more than 500 characters");
				}

				parameterDescription = value;
			}
		}
	}

	internal class OCServerParameterException : Exception
	{
		public OCServerParameterException(string message) : base(message) { }
	}
}
