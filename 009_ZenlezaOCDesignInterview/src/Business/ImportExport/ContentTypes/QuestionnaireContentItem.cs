/*
 * Wraps a runtime questionnaire as a content item: Deserialize reads it from XML through
 * QuestionnaireXmlBuilder, Serialize writes it back the same way as UTF-8, and GetRootnode and
 * Analyze build the designer tree from it each time they are called. The parameterless constructor
 * leaves the questionnaire null, so Deserialize must run before Name, Analyze, GetRootnode or
 * Serialize, because each of them reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    /// <summary>
    /// A questionnaire as stored content: the runtime questionnaire, written and read as the
    /// questionnaire XML of the OC server. The designer's questionnaire is built from it on demand.
    /// </summary>
    public sealed class QuestionnaireContentItem : ContentItemBase
    {
        private Questionnaire _questionnaire;

        /// <summary>
        /// Leaves both the questionnaire and the id unset; Deserialize fills them in.
        /// </summary>
        public QuestionnaireContentItem()
        {
        }

        public QuestionnaireContentItem(Questionnaire questionnaire, ContentId id)
            : base(id)
        {
            if (questionnaire == null)
            {
                throw new ArgumentNullException("questionnaire");
            }
            _questionnaire = questionnaire;
        }

        public Questionnaire Questionnaire
        {
            get { return _questionnaire; }
        }

        public override string Name
        {
            get { return _questionnaire.Name; }
        }

        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.Questionnaire; }
        }

        /// <summary>
        /// The questionnaire XML of the OC server for one questionnaire.
        /// </summary>
        public static XmlDocument ConvertToXml(Questionnaire questionnaire)
        {
            return new QuestionnaireXmlBuilder().GenerateXmlDocument(questionnaire);
        }

        public override IEnumerable<ContentId> Analyze()
        {
            // Builds a new root node on each call, so every analysis costs a full questionnaire
            // build.
            return GetRootnode().GetExternalResources(false);
        }

        public override void Deserialize(Stream data)
        {
            var dom = new XmlDocument();
            dom.Load(data);
            _questionnaire = new QuestionnaireXmlBuilder().GetFromXml(dom);
            if (_id == null)
            {
                _id = new ContentId(_questionnaire.Name, TypeId);
            }
            // An id given earlier is kept but renamed, so after loading a questionnaire named "Q1"
            // the id's Name is "Q1" whatever it was before.
            _id.Name = _questionnaire.Name;
        }

        public override IRootnode GetRootnode()
        {
            return QuestionnaireBuilder.BuildQuestionnaire(_questionnaire, _id, true);
        }

        protected override Stream Serialize(Stream stream, bool rewind)
        {
            // Goes through ConvertToXml, so stored content and the static conversion always
            // produce the same XML.
            return GetStream(ConvertToXml(_questionnaire), Encoding.UTF8, stream, rewind);
        }
    }
}
