/*
 * Builds, once per process, a list of logging providers from application settings and sends each
 * log entry to all of them. The private constructor runs when the static Instance field is
 * initialized and calls createProviders. That method reads the required system name and the
 * optional location, filter and duplication keys. It then resolves a configured provider type
 * through createProvider, or uses a no-op provider when no type is configured. It adds a database
 * provider when enabled and pushes the location and filter settings into every provider. Every
 * WriteLogEntry overload ends in the nine-argument form, which adds description and creation-time
 * metadata and then calls WriteEntry on each provider in list order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Collections;
using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Core.Logging
{
	public class LoggingFacade
	{
		/// <summary>
		/// Datatype labels for the metadata items that WriteLogEntry adds: the description is
		/// tagged as a string and the creation time as a datetime.
		/// </summary>
		private const string DatatypeDateTime = "datetime";
		private const string DatatypeString = "string";
		/// <summary>
		/// AppSettings key names read by createProviders. Only the log system key is mandatory;
		/// each of the others is checked for presence before it is read.
		/// </summary>
		private const string DuplicateLogsToInternalLogKey = "LoggingFacade.DuplicateLogsToInternalLog";
		private const string ProviderAssemblyKey = "ProviderAssembly";
		private const string ProviderFilterLevelKey = "ProviderFilterLevel";
		private const string ProviderLogLevelFilterKey = "ProviderLogLevelFilter";
		private const string ProviderLogLocationKey = "ProviderLogLocation";
		private const string ProviderLogSystemKey = "ProviderLogSystem";
		private const string ProviderTypeNameKey = "ProviderTypeName";

		/// <summary>
		/// Fixed at construction from a literal prefix plus Globals.VersionCode and stamped on
		/// every entry.
		/// </summary>
		private readonly string applicationName;
		/// <summary>
		/// Filled once by createProviders. The configured or no-op provider is always first,
		/// followed by the database provider when duplication is enabled.
		/// </summary>
		private List<ILoggingProvider> loggingProviders;
		/// <summary>
		/// Set only from the DuplicateLogsToInternalLog key and stays false when that key is
		/// absent.
		/// </summary>
		private bool logToInternalProvider;
		/// <summary>
		/// Taken from the mandatory ProviderLogSystem key; createProviders throws before adding any
		/// provider if the key is missing.
		/// </summary>
		private string systemName;

		/// <summary>
		/// Private, so the static Instance field holds the only facade. An exception from
		/// createProviders escapes the static initializer, so a bad configuration appears on first
		/// use of the type as a TypeInitializationException.
		/// </summary>
		private LoggingFacade()
		{
			applicationName = "OC " + Globals.VersionCode;

			// Create the default logging provider (the provider specified in the configuration file).
			createProviders();
		}


		/// <summary>
		/// Passes Guid.Empty as the transaction ID and null metadata to the full overload.
		/// </summary>
		public void WriteLogEntry(object creator, string ocComponentName, string eventName, int eventID,
			EventType eventType, LogLevel logLevel, string description)
		{
			WriteLogEntry(creator, ocComponentName, eventName, eventID, eventType, logLevel, Guid.Empty, description, null);
		}

		/// <summary>
		/// Passes Guid.Empty as the transaction ID and keeps the caller's metadata.
		/// </summary>
		public void WriteLogEntry(object creator, string ocComponentName, string eventName, int eventID,
			EventType eventType, LogLevel logLevel, string description, MetadataItem[] metadata)
		{
			WriteLogEntry(creator, ocComponentName, eventName, eventID, eventType, logLevel, Guid.Empty, description, metadata);
		}

		/// <summary>
		/// Keeps the transaction ID and passes null metadata.
		/// </summary>
		public void WriteLogEntry(object creator, string ocComponentName, string eventName, int eventID,
			EventType eventType, LogLevel logLevel, Guid transactionID, string description)
		{
			WriteLogEntry(creator, ocComponentName, eventName, eventID, eventType, logLevel, transactionID, description, null);
		}

		/// <summary>
		/// Builds one LogEntry and hands that same instance to every provider in list order. A
		/// provider that throws stops delivery to the providers after it.
		/// </summary>
		public void WriteLogEntry(object creator, string ocComponentName, string eventName, int eventID,
			EventType eventType, LogLevel logLevel, Guid transactionID, string description, MetadataItem[] metadata)
		{	
			LogEntry entry;
			// Null metadata selects the constructor without an array; otherwise the caller's items
			// go to the constructor, and the description and timestamp are added to entry.MetaData
			// afterwards.
			if (metadata == null)
				entry = new LogEntry(systemName, applicationName, ocComponentName, eventID, eventName, eventType, logLevel, transactionID);
			else
				entry = new LogEntry(systemName, applicationName, ocComponentName, eventID, eventName, eventType, logLevel, transactionID, metadata);
			// A null or empty description adds no Description item, while CreatedDateTime is added
			// in every case.
			if (!string.IsNullOrEmpty(description))
			{
				entry.MetaData.Add(new MetadataItem("Description", DatatypeString, description));
			}
			// Local clock time from DateTime.Now at the moment of this call.
			entry.MetaData.Add(new MetadataItem("CreatedDateTime", DatatypeDateTime, DateTime.Now));

			foreach (ILoggingProvider provider in loggingProviders)
			{
				provider.WriteEntry(entry);
			}
		}

		/// <summary>
		/// Reads every setting inside one try block. Any failure, including the
		/// ConfigurationErrorsExceptions raised here, reaches the caller wrapped again in a
		/// ConfigurationErrorsException that names the type name and assembly path read so far.
		/// </summary>
		private void createProviders()
		{
			string providerTypeName = null;
			string path = null;
			string providerLogLocation = null;
			string providerLogFilterLevel = null;
			string providerLogLevelFilter = null;

			// Starts empty; providers are appended below in a fixed order.
			loggingProviders = new List<ILoggingProvider>();

			// 1. Configuration issues are bubbled up to a ConfigurationException
			string[] AppSettingsKeys;
			Hashtable nameHash;


			try
			{
				AppSettingsKeys = ConfigurationManager.AppSettings.AllKeys;
				// The Hashtable is used only for ContainsKey checks. Its values are stored as
				// null, and each setting is read again from AppSettings when needed.
				nameHash = new Hashtable();
				foreach (string name in AppSettingsKeys)
				{
					nameHash.Add(name, null);
				}
				// Logging Facade requires the log system. If it is missing, throw exception
				if (nameHash.ContainsKey(ProviderLogSystemKey))
				{
					systemName = ConfigurationManager.AppSettings[ProviderLogSystemKey];
				}
				else
				{
					// A missing ProviderLogSystem key stops construction, and the outer catch
					// wraps this exception in a second ConfigurationErrorsException.
					throw new ConfigurationErrorsException(
						string.Format("The key {0} has not been configured in settings. This key is required for the logging system to work.", ProviderLogSystemKey));
				}
				// Optional values, no exception
				if (nameHash.ContainsKey(ProviderFilterLevelKey))
				{
					// Optional settings stay null when their key is absent, and each provider then
					// keeps its own default for that setting.
					providerLogFilterLevel = ConfigurationManager.AppSettings[ProviderFilterLevelKey];
				}
				if (nameHash.ContainsKey(ProviderLogLocationKey))
				{
					providerLogLocation = ConfigurationManager.AppSettings[ProviderLogLocationKey];
				}
				if (nameHash.ContainsKey(ProviderLogLevelFilterKey))
				{
					providerLogLevelFilter = ConfigurationManager.AppSettings[ProviderLogLevelFilterKey];
				}
				if (nameHash.ContainsKey(DuplicateLogsToInternalLogKey))
				{
					try
					{
						// bool.Parse accepts only "true" or "false", in any letter case and with
						// surrounding whitespace. For example, "yes" or "1" throws FormatException
						// and a null value throws ArgumentNullException; both are wrapped here.
						bool logToInternal
							= bool.Parse(ConfigurationManager.AppSettings[DuplicateLogsToInternalLogKey]);
						logToInternalProvider = logToInternal;
					}
					catch (Exception ex)
					{
						throw new ConfigurationErrorsException(string.Format("The configuration key '{0}' contains an invalid value. Please set it to either 'true', 'false', or ommit it from the configuration file (equivalent to setting it to 'false')", DuplicateLogsToInternalLogKey), ex);
					}
				}
				// Check whether ProviderTypeName section has been defined and whether it is non-empty
				if (nameHash.ContainsKey(ProviderTypeNameKey) &&
				    !string.IsNullOrEmpty(ConfigurationManager.AppSettings[ProviderTypeNameKey]))
				{
					// Retreive the value from the configuration file
					providerTypeName = ConfigurationManager.AppSettings[ProviderTypeNameKey];
					// This value is optional, so we may not have it
					if (nameHash.ContainsKey(ProviderAssemblyKey))
					{
						// The assembly path is read only when a type name is present, and
						// createProvider tries it only after the in-memory lookups fail.
						path = ConfigurationManager.AppSettings[ProviderAssemblyKey];
					}
					// Try to create a specific provider
					ILoggingProvider provider = createProvider(path, providerTypeName);
					// A configured type that cannot be resolved is fatal and does not fall back to
					// the no-op provider. For example, type name 'X.Y' with no assembly key
					// reports the path as '(null)'.
					if (provider == null)
						throw new ApplicationException(
							String.Format(
								"The configured logging provider with type name '{0}' and assembly path '{1}' could not be created.",
								providerTypeName ?? "(null)", path ?? "(null)"));
					loggingProviders.Add(provider);
				}
				else
				{
					// Create a Noop provider if none is defined in the settings file
					loggingProviders.Add(new DoNothingProvider());
				}
				// Add an OC database provider, if this was enabled in the configuration file
				if (logToInternalProvider)
				{
					// The database provider is added alongside the first provider, not in its
					// place, so each entry goes to both.
					OCDBLoggingProvider provider = new OCDBLoggingProvider();
					loggingProviders.Add(provider);
				}
				// When instantiating the loggers, check if we have a valid log location
				if (loggingProviders != null)
				{
					// Location and filter settings are applied in the same way to every provider,
					// including the database one; the no-op provider ignores them.
					foreach (ILoggingProvider provider in loggingProviders)
					{
						// If the setting is not null, pass the log location on to the provider
						if (providerLogLocation != null)
						{
							provider.LogLocation = providerLogLocation;
						}
						// If the setting for the Log Filter Level is null or empty don't try to parse it, take the default value
						if (!string.IsNullOrEmpty(providerLogFilterLevel))
						{
							try
							{
								// Parsing ignores case, so "errors" matches FilterLevel.Errors. An
								// unknown name throws, and the message lists the valid enum names;
								// because this runs inside the loop, the first provider triggers
								// it.
								provider.LogFilterLevel = (FilterLevel)Enum.Parse(typeof(FilterLevel), providerLogFilterLevel, true);
							}
							catch (Exception ex)
							{
								string[] names = Enum.GetNames(typeof(FilterLevel));
								string validValues = string.Join(", ", names);
								throw new ConfigurationErrorsException(
									string.Format(@"The key '{0}' has been configured but contains an invalid value. The following values are acceptable: {1}", 
									ProviderFilterLevelKey, validValues), ex);
							}
						}
						if (!string.IsNullOrEmpty(providerLogLevelFilter))
						{
							try
							{
								// Uses the same case-insensitive parse and error reporting as
								// FilterLevel, applied to LogLevelFilter.
								provider.LogLevelFilter = (LogLevelFilter)Enum.Parse(typeof(LogLevelFilter), providerLogLevelFilter, true);
							}
							catch (Exception ex)
							{
								string[] names = Enum.GetNames(typeof(LogLevelFilter));
								string validValues = string.Join(", ", names);
								throw new ConfigurationErrorsException(
									string.Format(@"The key '{0}' has been configured but contains an invalid value. The following values are acceptable: {1}",
									ProviderLogLevelFilterKey, validValues), ex);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Formats with whatever was read before the failure: an unset type name appears as
				// empty text and an unset path as "(null)".
				string p = path ?? "(null)";
				throw new ConfigurationErrorsException(
					string.Format("An error occurred creating a logging provider. A type name of '{0}' and assembly name of '{1}': " + ex.Message,
					providerTypeName, p), ex);
			}
		}

		/// <summary>
		/// Resolves the type in three steps: Type.GetType, then each assembly already loaded in the
		/// current AppDomain, then Assembly.LoadFrom on assemblyPath. The first match is created
		/// through its public parameterless constructor.
		/// </summary>
		private static ILoggingProvider createProvider(string assemblyPath, string typeName)
		{
			// Try to find the type by using Type.GetType first
			Type type = Type.GetType(typeName);

			// If Type.GetType returned null, we'll continue with looping over the already loaded assemblies in the AppDomain
			if (type == null)
			{
				// Assembly.GetType expects a namespace-qualified name, and the first loaded
				// assembly that defines it wins.
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(typeName);
					if (type != null)
					{
						break;
					}
				}
			}

			if (type != null)
			{
				// The first two steps are not guarded, so a constructor failure or an
				// InvalidCastException for a type that isn't an ILoggingProvider propagates to
				// createProviders instead of returning null.
				return (ILoggingProvider)Activator.CreateInstance(type);
			}

			// Still not found? Let's go load the Assembly specified in 'assemblyPath'
			else if (string.IsNullOrEmpty(assemblyPath))
			{
				// With no type and no path there is nothing left to try, and the caller turns the
				// null into an error.
				return null;
			}
			else
			{
				try
				{
					// Any load, lookup, construction or cast failure in this branch is caught and
					// returned as null.
					Assembly assembly = Assembly.LoadFrom(assemblyPath);
					if (assembly == null)
						return null;

					// ... and then try to create the instance of the type
					type = assembly.GetType(typeName);
					return type != null ? (ILoggingProvider)Activator.CreateInstance(type) : null;
				}
				catch
				{
					return null;
				}
			}
		}

		// implement a singleton pattern
		public static readonly LoggingFacade Instance = new LoggingFacade();

		/// <summary>
		/// Used when no provider type name is configured. It writes nothing, reports that it can
		/// neither read nor write, ignores every setter and returns fixed filter values.
		/// </summary>
		private class DoNothingProvider : ILoggingProvider
		{
			#region ILogWriter Members

			public void WriteEntry(ILogEntry logEntry)
			{
				// Do nothing
			}

			#endregion

			#region Global ILoggingProvider Members

			public ILoggingProvider FallBackLoggingProvider
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			public string LogLocation
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			public string LogDisplayName
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			#endregion Global ILoggingProvider Members

			#region ILogReader Members

			public bool SupportsReading
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Returns a new, empty collection on each call.
			/// </summary>
			public LogEntryCollection ReadEntries()
			{
				// Return an empty collection
				return new LogEntryCollection();
			}

			#endregion ILogReader Members

			#region ILogBuffer Members

			public string Log
			{
				get
				{
					return (null);
				}
				set
				{
					// Do Nothing
				}
			}

			#endregion ILogBuffer Members

			#region IDisposable Members

			public event EventHandler Disposed;

			#endregion IDisposable Members

			#region ILogWriter Members

			public bool SupportsWriting
			{
				get
				{
					return false;
				}
			}

			public FilterLevel LogFilterLevel
			{
				get
				{
					return FilterLevel.OnlyLogThisType;
				}
				set
				{
					// Do nothing
				}
			}

			public LogLevelFilter LogLevelFilter
			{
				get
				{
					return LogLevelFilter.ErrorsAndWarnings;
				}
				set
				{
					// Do nothing
				}
			}

			#endregion ILogWriter Members

			#region IDisposable Members

			/// <summary>
			/// Only raises Disposed, because there is no state to release.
			/// </summary>
			public void Dispose()
			{
				OnDisposed(new EventArgs());
			}

			public virtual void OnDisposed(EventArgs e)
			{
				if (Disposed != null)
					Disposed(this, e);
			}

			#endregion IDisposable Members
		}
	}
}
