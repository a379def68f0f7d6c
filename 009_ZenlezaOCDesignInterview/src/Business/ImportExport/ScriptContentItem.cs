using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;

using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// Represents a script from an OC World.
    /// </summary>
    public sealed class ScriptContentItem : ContentItemBase
    {
        /// <summary>
        /// Stays null after the parameterless constructor until Deserialize assigns it; members
        /// that read the script before then throw NullReferenceException.
        /// </summary>
        private IScript _script;

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="ScriptContentItem"/>.
        /// </summary>
        /// <param name="script">
        /// <see cref="IScript"/> that should be represented as a content item.
        /// </param>
        /// <param name="id">
        /// Content ID that uniquely identifies the content item across locations.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="script"/> is null.</exception>
        public ScriptContentItem(IScript script, ContentId id) : base(id)
        {
            if (script == null)
            {
                throw new ArgumentNullException("script");
            }

            _script = script;
        }

        /// <summary>
        /// Creates an empty instance of the <see cref="ScriptContentItem"/>.
        /// </summary>
        public ScriptContentItem()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Gets the name (not identifier) of the script.
        /// </summary>
        public override string Name
        {
            get { return _script.Name; }
        }

        /// <summary>
        /// Gets the ID that describes the script.
        /// </summary>
        public override ContentTypeId TypeId { get { return ContentTypeIds.Script; } }

        /// <summary>
        /// Gets the name of the icon/bitmap that should be used to represent the script.
        /// </summary>
        public override string IconName
        {
            get
            {
                // Any language other than "CSharp" (compared ignoring case), including an empty
                // one, gets the generic icon.
                if (!String.Equals(_script.Language, "CSharp", StringComparison.OrdinalIgnoreCase))
                {
                    return "Script";
                }
                return "CSharpScript";
            }
        }

        /// <summary>
        /// Analyses the script.
        /// </summary>
        /// <returns>List of referenced <see cref="ContentId"/>.</returns>
        public override IEnumerable<ContentId> Analyze()
        {
            List<ContentId> references = new List<ContentId>();

            // Every "<--name-->" marker is counted as a script reference; the lazy group stops at
            // the first "-->", so "<--a--><--b-->" gives "a" and "b".
            Regex regEx = new Regex(@"<--(.*?)-->");
            MatchCollection matches = regEx.Matches(_script.Content, 0);

            foreach (Match match in matches)
            {
                string reference = match.Groups[1].ToString();

                var contentId = new ContentId(reference, ContentTypeIds.Script);
                references.Add(contentId);
            }

            // Find all references in #includes.
            regEx = new Regex(@"#include (.*?);\s*(#noexport#)?",
                              RegexOptions.IgnoreCase);
            matches = regEx.Matches(_script.Content, 0);

            foreach (Match match in matches)
            {
                string reference = match.Groups[1].ToString();
                bool export = (match.Groups[2].ToString().ToLower() != "#noexport#");

                if (export)
                {
                    references.Add(new ContentId(reference, ContentTypeIds.Script));
                }
            }

            // Duplicates are kept, so a script referenced twice appears twice in the list.
            return references;
        }

        public override void Deserialize(Stream data)
        {
            XmlDocument dom = new XmlDocument();
            dom.Load(data);

            _script = CreateScriptFromXml(dom);

            var name = _script.Name;
            // An existing id keeps its identity, but its name is always overwritten with the name
            // read from the XML.
            if (_id == null)
            {
                _id = new ContentId(name, TypeId);
            }
            _id.Name = name;
        }

        protected override string GetStringAttribute(string attributeName)
        {
            switch (attributeName)
            {
                case ("Name"):
                    {
                        return _script.Name;
                    }
            }
            return base.GetStringAttribute(attributeName);
        }

        public IScript GetScript()
        {
            return _script;
        }


        protected override Stream Serialize(Stream stream, bool rewind)
        {
            // The order of the attributes matches what CreateScriptFromXml reads back: name,
            // version and language, with the content stored as CDATA.
            var doc = CreateXmlDocument(_script.Content, _script.Language, _script.Name, _script.Version);
            return GetStream(doc, UTF8Encoding.UTF8, stream, rewind);
        }

        public override IRootnode GetRootnode()
        {
            return null;
        }

        #region Private functions.

        #region Serialization.

        /// <summary>
        /// Creates an <see cref="XmlDocument">XML document</see> with the specified settings
        /// that represents a script.
        /// </summary>
        private static XmlDocument CreateXmlDocument(string content, string language, string name, string version)
        {
            XmlDocument dom = new XmlDocument();

            XmlElement scriptElement = dom.CreateElement("script");
            dom.AppendChild(scriptElement);

            scriptElement.SetAttribute("name", name);
            scriptElement.SetAttribute("version", version);
            scriptElement.SetAttribute("language", language);

            // CDATA keeps characters such as "<" and "&" in the script unescaped; InnerText brings
            // them back on reading.
            scriptElement.AppendChild(dom.CreateCDataSection(content));

            return dom;
        }

        #endregion Serialization.

        #region Deserialization.

        /// <summary>
        /// Deserializes an <see cref="XmlDocument">XML document</see> representing a script into
        /// a <see cref="Script"/> object.
        /// </summary>
        /// <param name="dom">
        /// <see cref="XmlDocument">Xml document</see> representing the script.
        /// </param>
        /// <returns>
        /// A new <see cref="Script"/> object containing the script.
        /// </returns>
        private static IScript CreateScriptFromXml(XmlDocument dom)
        {
            if (dom == null || dom.DocumentElement == null)
            {
                throw new ArgumentNullException("dom");
            }
            // GetAttribute returns an empty string for attributes that are missing, so the script
            // may end up with empty fields instead of failing.
            string scriptName = dom.DocumentElement.GetAttribute("name");
            string scriptVersion = dom.DocumentElement.GetAttribute("version");
            string scriptLanguage = dom.DocumentElement.GetAttribute("language");
            string scriptContent = dom.DocumentElement.InnerText;

            return new Nodes.Script(scriptLanguage, scriptContent, scriptVersion, scriptName);
        }

        #endregion Deserialization.

        #endregion Private functions.
    }
}
