namespace OcServer.Services
{
    /// <summary>
    /// A stored server parameter.
    /// </summary>
    public class OCServerParameter
    {
        public string Name;
        public string Value;
        public string Description;
    }
}
