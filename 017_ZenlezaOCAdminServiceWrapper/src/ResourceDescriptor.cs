namespace Zenleza.OC.AdminServiceWrapper
{
    /// <summary>
    /// One resource of a server list: its name, its display text and its description.
    /// </summary>
    public class ResourceDescriptor
    {
        private readonly string _name;
        private readonly string _text;
        private readonly string _description;

        public ResourceDescriptor(string name, string text, string description)
        {
            _name = name;
            _text = text;
            _description = description;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Text
        {
            get { return _text; }
        }

        public string Description
        {
            get { return _description; }
        }
    }
}
