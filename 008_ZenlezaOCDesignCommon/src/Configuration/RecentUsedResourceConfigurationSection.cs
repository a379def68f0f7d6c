/*
 * Stores a recently-used history and the last connection choices as string settings in a wrapped
 * configuration section, converting them to and from booleans, an enum, a credentials object and
 * comma-joined lists on every access. Nothing is cached: each property getter reads the section
 * again and each setter writes to it at once, so values persist only when the owning provider
 * commits the section. The AddFile, AddServer and AddResource methods keep a most-recent-first
 * list by moving the given value to the front of the stored string.
 */
using System;
using System.Collections;
using System.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Configuration
{
	public class RecentUsedResourceConfigurationSection
	{
		public RecentUsedResourceConfigurationSection(IConfigurationSection innerSection)
		{
			if (innerSection == null)
			{
				throw new ArgumentNullException("innerSection");
			}

			_innerSection = innerSection;
		}

		/// <summary>
		/// The getter builds a new Credentials object from the five stored settings on each call,
		/// so changes made to the returned object are not saved unless it is assigned back.
		/// Assigning null clears the name, password and domain and turns both Windows flags on.
		/// </summary>
		public Credentials Credentials
		{
			get
			{
				return new Credentials(LastUsername, LastPassword, LastDomain, UseWindowsAuthentication, UseCurrentWindowsUser);
			}
			set
			{
				if (value != null)
				{
					LastUsername = value.UserName;
					LastPassword = value.Password;
					LastDomain = value.Domain;
					UseWindowsAuthentication = value.UseWindowsAuthentication;
					UseCurrentWindowsUser = value.UseCurrentWindowsUser;
				}
				else
				{
					LastUsername = null;
					LastPassword = null;
					LastDomain = null;
					UseWindowsAuthentication = true;
					UseCurrentWindowsUser = true;
				}
			}
		}

		public string LastFile
		{
			get { return _innerSection.Settings["LastFile"]; }
			set { _innerSection.Settings["LastFile"] = value; }
		}

		public string LastResource
		{
			get { return _innerSection.Settings["LastResource"]; }
			set { _innerSection.Settings["LastResource"] = value; }
		}

		public string LastServer
		{
			get { return _innerSection.Settings["LastServer"]; }
			set { _innerSection.Settings["LastServer"] = value; }
		}

		public string LastUsername
		{
			get { return _innerSection.Settings["LastUsername"]; }
			set { _innerSection.Settings["LastUsername"] = value; }
		}

		public string LastPassword
		{
			get { return _innerSection.Settings["LastPassword"]; }
			set { _innerSection.Settings["LastPassword"] = value; }
		}

		public string LastDomain
		{
			get { return _innerSection.Settings["LastDomain"]; }
			set { _innerSection.Settings["LastDomain"] = value; }
		}

		public bool UseWindowsAuthentication
		{
			// A missing or unparsable value reads as false, so a fresh section reports false even
			// though assigning null credentials stores true.
			get
			{
				bool result;
				if (bool.TryParse(_innerSection.Settings["UseWindowsAuthentication"], out result))
				{
					return result;
				}

				return false;
			}

			set { _innerSection.Settings["UseWindowsAuthentication"] = value.ToString(); }
		}

		public bool UseCurrentWindowsUser
		{
			get
			{
				bool result;
				if (bool.TryParse(_innerSection.Settings["UseCurrentWindowsUser"], out result))
				{
					return result;
				}

				return false;
			}

			set { _innerSection.Settings["UseCurrentWindowsUser"] = value.ToString(); }
		}

		/// <summary>
		/// The list is stored as one comma-joined string, so an entry that contains a comma reads
		/// back as two entries. Assigning null throws ArgumentNullException.
		/// </summary>
		public string[] RecentFiles
		{
			get { return ParseStringArrayFromString(_innerSection.Settings["RecentFiles"]); }
			set { _innerSection.Settings["RecentFiles"] = ConvertStringArrayToString(value); }
		}

		public string[] RecentServers
		{
			get { return ParseStringArrayFromString(_innerSection.Settings["RecentServers"]); }
			set { _innerSection.Settings["RecentServers"] = ConvertStringArrayToString(value); }
		}

		public string[] RecentResources
		{
			get { return ParseStringArrayFromString(_innerSection.Settings["RecentResources"]); }
			set { _innerSection.Settings["RecentResources"] = ConvertStringArrayToString(value); }
		}

		public ResourceLocationType LastResourceLocationType
		{
			// An unset or empty value yields Server. Any other text is parsed ignoring case, and
			// an unknown name makes Enum.Parse throw ArgumentException.
			get { return (ResourceLocationType) ParseEnumFromString(typeof (ResourceLocationType), _innerSection.Settings["LastResourceLocationType"], ResourceLocationType.Server); }
			set { _innerSection.Settings["LastResourceLocationType"] = value.ToString(); }
		}

		private static string[] ParseStringArrayFromString(string arrayValue)
		{
			// A stored empty string is not null, so it splits into one empty entry rather than an
			// empty array.
			if (arrayValue != null)
			{
				return arrayValue.Split(',');
			}

			return new string[0];
		}

		private static object ParseEnumFromString(Type type, string enumValue, object defaultValue)
		{
			if (string.IsNullOrEmpty(enumValue))
			{
				return defaultValue;
			}

			return Enum.Parse(type, enumValue, true);
		}

		private static string ConvertStringArrayToString(string[] value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			return string.Join(",", value);
		}

		public void AddFile(string file)
		{
			_innerSection.Settings["RecentFiles"] = AddStringToStringList(file, _innerSection.Settings["RecentFiles"]);
		}

		public void AddServer(string server)
		{
			_innerSection.Settings["RecentServers"] = AddStringToStringList(server, _innerSection.Settings["RecentServers"]);
		}

		public void AddResource(string resource)
		{
			_innerSection.Settings["RecentResources"] = AddStringToStringList(resource, _innerSection.Settings["RecentResources"]);
		}

		/// <summary>
		/// When nothing is stored yet, the new value becomes the whole list. Otherwise the loop
		/// removes matching entries found by either search before the value is inserted at index 0.
		/// For example, adding "b" to "a,b" removes "b" at index 1 and returns "b,a".
		/// </summary>
		private static string AddStringToStringList(string file, string stringList)
		{
			if (string.IsNullOrEmpty(stringList))
			{
				return file;
			}

			ArrayList items = new ArrayList(stringList.Split(','));
            
			int index;
			while ((index = items.BinarySearch(file, new CaseInsensitiveComparer())) >= 0 || (index = items.IndexOf(file)) >= 0)
			{
				items.RemoveAt(index);
			}

			items.Insert(0, file);
			
			return string.Join(",", (string[])items.ToArray(typeof (String)));
		}

		private readonly IConfigurationSection _innerSection;
	} //class RecentUsedResourceConfigurationSection
}
