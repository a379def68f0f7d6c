// Part of the stand-in for the OC admin ServerParameters web service: a parameter in its answers.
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
