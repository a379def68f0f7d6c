namespace Zenleza.OC.ImportExport.Scripts
{
    /// <summary>
    /// Holds a script's name, language and code. ScriptBuilder turns it into a single text and back
    /// again.
    /// </summary>
    public class Script
    {
        /// <summary>
        /// Leaves Name, Language and Code all null until they are set.
        /// </summary>
        public Script()
        { }
        /// <summary>
        /// Create a new script
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="language">Language</param>
        /// <param name="code">Content</param>
        public Script(string name, string language, string code)
        {
            this.Name = name;
            this.Language = language;
            this.Code = code;
        }
        /// <summary>
        /// Script name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Scrip language
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// Script code
        /// </summary>
        public string Code { get; set; }
    }
}
