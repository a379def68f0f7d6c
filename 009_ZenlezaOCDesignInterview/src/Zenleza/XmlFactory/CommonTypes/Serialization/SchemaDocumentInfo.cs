using System;

namespace Zenleza.XmlFactory.CommonTypes.Serialization
{
    /// <summary>
    /// The display text and description of a schema element, as a schema's appinfo (source
    /// "Zenleza XmlFactory") carries them in serialized form.
    /// </summary>
    [Serializable]
    public class SchemaDocumentInfo
    {
        public string ElementText { get; set; }

        public string ElementDescription { get; set; }
    }
}
