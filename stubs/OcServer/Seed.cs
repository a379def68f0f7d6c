using System.IO;

namespace OcServer
{
    /// <summary>
    /// Writes the documents that a new data folder starts with.
    /// </summary>
    public static class Seed
    {
        public static void Write(string root, int port)
        {
            Directory.CreateDirectory(Path.Combine(root, "Configuration"));
        }
    }
}
