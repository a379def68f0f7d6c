namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// Represents settings for the sign data generator. Values are kept as the strings written
    /// into the sign data definition.
    /// </summary>
    public class SignDataConfig
    {
        public SignDataConfig()
        {
            SignDataIncludeIfEmpty = "false";
            IncludeIfHidden = "false";
            ShowIfEmpty = "false";
            ShowIfNotEmpty = "true";
        }

        public string SignDataIncludeIfEmpty { get; set; }

        public string IncludeIfHidden { get; set; }

        public string ShowIfEmpty { get; set; }

        public string ShowIfNotEmpty { get; set; }
    }
}
