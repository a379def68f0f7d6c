// Stands in for the CabinetFile library's TFile (a file listed in a cabinet); the listing comes from Debian's cabextract.
namespace CabinetFile
{
    /// <summary>
    /// A file stored in a cabinet.
    /// </summary>
    public class TFile
    {
        public TFile(string fullName)
        {
            FullName = fullName;
            int slash = fullName.LastIndexOfAny(new[] { '/', '\\' });
            Name = slash < 0 ? fullName : fullName.Substring(slash + 1);
        }

        /// <summary>
        /// The file name without the folder it has in the cabinet.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The path of the file in the cabinet.
        /// </summary>
        public string FullName { get; private set; }
    }
}
