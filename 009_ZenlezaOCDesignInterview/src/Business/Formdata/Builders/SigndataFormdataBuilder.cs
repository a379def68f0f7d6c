using System.Linq;
using System.Text;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Formdata.Generators;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    class SigndataFormdataBuilder : FormdataBuilder
    {
        /// <summary>
        /// When true, Build regenerates without looking at CreateSignData, AutoGenerateSignData or
        /// any version check.
        /// </summary>
        private readonly bool forceAuto;
        private readonly IContentVersionProvider versionProvider;

        public SigndataFormdataBuilder(IDataSubmittionActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
            : this(activity, targetEnvironment, versionProvider, false)
        {
        }

        public SigndataFormdataBuilder(IDataSubmittionActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider, bool forceAuto)
            : base(targetEnvironment)
        {
            this.Activity = activity;
            this.forceAuto = forceAuto;
            this.versionProvider = versionProvider;
        }

        public IDataSubmittionActivity Activity { get; set; }

        public override string Name { get { return Activity.SignDataExportName; } }

        public override FormdataDefinition Build()
        {
            var contentId = new ContentId(Name, ContentTypeIds.Formdata);
            string content = null;

            //check if project structure had changed
            if (forceAuto || (Activity.CreateSignData && Activity.AutoGenerateSignData &&
                (versionProvider == null || !Activity.DataCollectionActivities.Any() ||
                Activity.DataCollectionActivities.Any(a => !versionProvider.IsSameVersion(a.InterviewId, contentId)))))
            {
                var context = new FormdataGeneratorConfig();
                var questionnaires = new List<IQuestionnaire>();

                foreach (var activity in Activity.DataCollectionActivities)
                {
                    // Activities whose questionnaire comes back null are skipped, so the list can
                    // be shorter than the activities or empty.
                    var questionnaire = GetQuestionnaire(activity, TargetEnvironment);

                    if (questionnaire != null)
                        questionnaires.Add(questionnaire);
                }

                var data = SigndataGenerator.CreateXml(Activity, questionnaires, context);

                var builder = new StringBuilder();

                using (var writer = XmlWriter.Create(builder, new XmlWriterSettings() { Indent = IndentOutput }))
                {
                    // Only the root element's subtree is copied, and false means attributes that
                    // come only from defaults are not written.
                    writer.WriteNode(new XmlNodeReader(data.DocumentElement), false);
                }

                content = builder.ToString();

                var formData = new FormdataDefinition(Name, FormdataTypeNames.SignData, content, contentId);

                if (versionProvider != null)
                {
                    // The version comes from the submission activity's own InterviewId, not from
                    // its data-collection activities.
                    formData.QuestionnaireUid = versionProvider.GetVersion(Activity.InterviewId);
                }

                return formData;
            }

            // Only null is tested here, so a stored empty string still produces a definition.
            if (Activity.SignDataExportData != null)
            {
                content = Activity.SignDataExportData;

                return new FormdataDefinition(Name, FormdataTypeNames.SignData, content, contentId);
            }

            return null;
        }

        /// <summary>
        /// Defaults to false and controls indentation of the regenerated XML only; stored data is
        /// returned unchanged.
        /// </summary>
        public bool IndentOutput { get; set; }
    }
}
