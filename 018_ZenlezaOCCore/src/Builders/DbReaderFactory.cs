/*
 * Builds user and project stores over a database connection. Each factory method either takes a
 * connection from the caller and passes false to the store, or opens a new SqlConnection from the
 * configuration's connection string and passes true, which tells UserDatabaseReader to dispose
 * that connection with itself. Project stores are then layered: caching innermost, an optional
 * synchronizing layer chosen by the configuration section, and eventing outermost. The
 * configuration section is read lazily and kept in a static field.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Zenleza.OC.Shared;
#pragma warning disable 612,618

namespace Zenleza.OC.Core.Builders
{
	public static class DbReaderFactory
	{
		/// <summary>
		/// Null until GetConfiguration first succeeds; after that the same section object is reused
		/// for every wrap.
		/// </summary>
		private static Shared.DbReaderFactoryConfigurationSection _configSection;

		public static IUserStore CreateUserStore(IDbConnection userDbConnection)
		{
			return new UserDatabaseReader(userDbConnection, false);
		}

		public static IUserStore CreateUserStore(IOcConfiguration configuration)
		{
			return new UserDatabaseReader(new SqlConnection(configuration.ConnectionString), true);
		}

		public static IProjectStore CreateProjectReader(IDbConnection oc52Connection, IOcExecutionContext executionContext)
		{
			var store = new Oc52DatabaseProjectStore(oc52Connection, executionContext, false);
			return WrapStore(store, executionContext);
		}

		public static IProjectStore CreateProjectReader(IOcConfiguration ocConfiguration, IOcExecutionContext executionContext)
		{
			var store = new Oc52DatabaseProjectStore(new SqlConnection(ocConfiguration.ConnectionString), executionContext, true);
			return WrapStore(store, executionContext);
		}

		private static IProjectStore WrapStore(IProjectStore store, IOcExecutionContext executionContext)
		{
			// Each step wraps the previous result, so a call reaches the eventing store first,
			// then any synchronizing store, then the cache, then the database store.
			IProjectStore result = store;
			result = WrapInCachingStore(result);
			result = WrapInSynchronizedStoreIfNeeded(result);
			result = WrapInEventingStore(result, executionContext);
			return result;
		}

		private static IProjectStore WrapInCachingStore(IProjectStore store)
		{
			return new CachingProjectStore(store);
		}

		private static IProjectStore WrapInSynchronizedStoreIfNeeded(IProjectStore store)
		{
			// Lax or Strict wraps the store once and jumps to None, which returns it; an enum
			// value outside these three throws.
			switch (GetConfiguration().SynchronizationRules)
			{
				case SynchronizationRules.Lax:
					store = new LaxSynchronizedProjectStore(store);
					goto case SynchronizationRules.None;
				case SynchronizationRules.Strict:
					store = new StrictSynchronizedProjectStore(store);
					goto case SynchronizationRules.None;
				case SynchronizationRules.None:
					return store;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static IProjectStore WrapInEventingStore(IProjectStore store, IOcExecutionContext executionContext)
		{
			return new EventingProjectStore(store, executionContext);
		}

		private static Shared.DbReaderFactoryConfigurationSection GetConfiguration()
		{
			if (_configSection == null)
			{
				_configSection = (Shared.DbReaderFactoryConfigurationSection) ConfigurationManager.GetSection("Zenleza.DbReaderFactory");
				// The field stays null when the section is missing, so every later call reads the
				// configuration again and throws again.
				if (_configSection == null)
					throw new ConfigurationErrorsException("The DbReaderFactory configuration section was not found.");
			}
			return _configSection;
		}

	}
}
#pragma warning restore 612,618
