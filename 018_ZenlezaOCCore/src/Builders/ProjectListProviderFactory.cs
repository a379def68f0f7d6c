/*
 * Builds an Oc52ProjectListProvider, either from configured settings or from an existing
 * connection.
 */
using System.Data;
using System.Data.SqlClient;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
	public static class ProjectListProviderFactory
	{
		public static IProjectListProvider Create()
		{
			OcConfigurationSection section = OcConfiguration.Instance.ConfigurationSection;
			return Create(section);
		}

		public static IProjectListProvider Create(IOcConfiguration configuration)
		{
			var sqlConnection = new SqlConnection(configuration.ConnectionString);

			// Passes true for a connection created here, and false for a caller-supplied one.
			return new Oc52ProjectListProvider(sqlConnection, true);
		}

		public static IProjectListProvider Create(IDbConnection connection)
		{
			return new Oc52ProjectListProvider(connection, false);
		}
	}
}
