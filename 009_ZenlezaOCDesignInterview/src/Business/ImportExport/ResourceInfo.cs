using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// One entry of a server resource list: name, display text, description and the metadata the
    /// server returned with it.
    /// </summary>
    public class ResourceInfo
    {
        public ResourceInfo(string name, string text, string description)
            : this(name, text, description, null)
        {
        }

        public ResourceInfo(string name, string text, string description, IDictionary<string, string> metadata)
        {
            Name = name;
            Text = text;
            Description = description;
            Metadata = metadata ?? new Dictionary<string, string>();
        }

        public string Name { get; private set; }

        public string Text { get; private set; }

        public string Description { get; private set; }

        public IDictionary<string, string> Metadata { get; private set; }
    }
}
