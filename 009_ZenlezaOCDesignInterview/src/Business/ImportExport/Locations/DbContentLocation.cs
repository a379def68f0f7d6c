using System;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.Locations
{
  /// <summary>
  /// Content location implementation for database (really sql server) access.
  /// </summary>
  [ContentLocation("Database")]
  public sealed class DbContentLocation : ContentLocation
  {
    /// <summary>
    /// Stored as given, without checks, and null after the parameterless constructor until set.
    /// </summary>
    private string _connectionString;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="connectionString">Connection string to the database.</param>
    public DbContentLocation(string connectionString)
    {
      // The string is kept as given; nothing here opens a connection.
      _connectionString = connectionString;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DbContentLocation()
    {
    }

    /// <summary>
    /// The connection string to the database.
    /// </summary>
    public string ConnectionString
    {
      get { return _connectionString; }
      set { _connectionString = value; }
    }

    /// <summary>
    /// Not supported for database locations.
    /// </summary>
    /// <returns>Nothing.</returns>
    /// <exception cref="NotImplementedException">Always.</exception>
    public override string GetServerName()
    {
      throw new NotImplementedException();
    }
  }
}
