/*
 * Loads and saves questionnaires and projects through content environments obtained from
 * ContentEnvironmentFactory.Instance. Loading by file name creates an environment for that file
 * and records its name in the ContentId's Location. Loading by ContentId looks up an existing
 * environment by the name the ContentId yields and throws a not-found exception when Export
 * returns null. Project saves go through one overload that applies the default project template
 * for the project's culture, imports the project and then calls Clean on it. When the environment
 * is an OcRuntimeContentEnvironment, caching is turned on for that run. Questionnaire saves import
 * directly, with no template step.
 */
using System;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.Design.Interview.Business.Formdata;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    public static class ResourceStore
    {
        #region Get-Methods

        public static IQuestionnaire GetQuestionnaire(string filename)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }

            // The ContentId is built from the file name itself and only gets its Location once the
            // environment exists.
            ContentId cid = new ContentId(filename, ContentTypeIds.Questionnaire);
            IContentEnvironment<Interface.Nodes.IRootnode> ce =
                ContentEnvironmentFactory.Instance.Create(filename, cid);

            // Set before Export, so the id handed to Export already carries the new environment's
            // name.
            cid.Location = ce.Name;

            // Unlike the ContentId overload, a null result from Export is returned as null rather
            // than raising QuestionnaireNotFoundException.
            return (IQuestionnaire) ce.Export(cid);
        }

        public static IQuestionnaire GetQuestionnaire(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }

            // The environment is fetched, not created, so the factory must already know it under
            // the name GetContentEnvironmentName returns.
            IContentEnvironment<Interface.Nodes.IRootnode> contentEnvironment =
                ContentEnvironmentFactory.Instance.Get(
                    contentId.GetContentEnvironmentName());

            IQuestionnaire questionnaire =
                (IQuestionnaire)contentEnvironment.Export(contentId);

            if (questionnaire == null)
            {
                throw new QuestionnaireNotFoundException(contentId.Name);
            }

            return questionnaire;
        }

        public static Nodes.Workflow.IProject GetProject(ContentId contentId)
        {
            IContentEnvironment<Interface.Nodes.IRootnode> content =
                ContentEnvironmentFactory.Instance.Get(
                    contentId.GetContentEnvironmentName());

            // Same lookup as GetQuestionnaire(ContentId), with ProjectNotFoundException raised on
            // a null result.
            Nodes.Workflow.IProject project =
                (Nodes.Workflow.IProject)content.Export(contentId);

            if (project == null)
            {
                throw new ProjectNotFoundException(contentId.Name);
            }

            return project;
        }

        public static Nodes.Workflow.IProject GetProject(string filename)
        {           
            ContentId cid = new ContentId(filename, ContentTypeIds.Project);
            IContentEnvironment<Interface.Nodes.IRootnode> ce =
                ContentEnvironmentFactory.Instance.Create(filename, cid);

            cid.Location = ce.Name; // Necessary for successive queries to project on the same content-environment.
            return (Nodes.Workflow.IProject)ce.Export(cid);
        }

        #endregion

        #region Save-Methods

        public static void Save(Nodes.Workflow.IProject project, QueryOverrideContentItem queryOverride)
        {
            IContentEnvironment<Interface.Nodes.IRootnode> contentEnvironment =
                ((Interface.Nodes.IRootnode)project).GetContentEnvironment();
            // The bool result of the import is discarded, so callers of this overload cannot see
            // it.
            Save(project, contentEnvironment, queryOverride);
        }

        public static bool Save(Nodes.Workflow.IProject project, 
            IContentEnvironment<Interface.Nodes.IRootnode> contentEnvironment,
            QueryOverrideContentItem queryOverride = null)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            if (contentEnvironment == null)
            {
                throw new ArgumentNullException("contentEnvironment");
            }

            // Enable caching for whole update process
            ImportExport.OcRuntimeContentEnvironment runtimeContentEnvironment =
                contentEnvironment as ImportExport.OcRuntimeContentEnvironment;

            // Environments of other types are saved without the caching switch.
            if (runtimeContentEnvironment != null)
            {
                runtimeContentEnvironment.EnableCaching = true;
            }

            bool result;
            try
            {
                // The template is the factory's default project template for project.Culture,
                // paired with the environment's name; the third argument is passed as false.
                Conversion.Transformers.ApplyTemplateTransformer transformer =
                new Zenleza.OC.Design.Interview.Business.Conversion.Transformers.ApplyTemplateTransformer(
                    ContentEnvironmentFactory.Instance.GetDefaultProjectTemplate(
                        project.Culture),
                    contentEnvironment.Name, 
                    false);

                // The project is imported with the template applied, and Clean is called on it
                // afterwards; if Apply or Import throws, Clean is skipped but the finally block
                // still runs.
                transformer.Apply(project, true);
                result = contentEnvironment.Import(project, queryOverride);
                Conversion.Transformers.ApplyTemplateTransformer.Clean(project);
            }
            finally
            {
                // restore caching behavior of content environment 
                if (runtimeContentEnvironment != null)
                {
                    // The cache is cleared and caching is switched off even when the save fails,
                    // and EnableCaching ends as false whatever its value was before the call.
                    runtimeContentEnvironment.ClearCache();
                    runtimeContentEnvironment.EnableCaching = false;
                }
            }
            return result;
        }

        public static void Save(IQuestionnaire questionnaire, QueryOverrideContentItem queryOverride)
        {
            IContentEnvironment<Interface.Nodes.IRootnode> contentEnvironment =
                ((Interface.Nodes.IRootnode) questionnaire).GetContentEnvironment();
            // No template is applied to questionnaires, and the import result is discarded.
            contentEnvironment.Import(questionnaire, queryOverride);
        }

        public static bool Save(IQuestionnaire questionnaire,
            IContentEnvironment<Interface.Nodes.IRootnode> contentEnvironment,
            QueryOverrideContentItem queryOverride)
        {
            if (questionnaire == null)
            {
                throw new ArgumentNullException("questionnaire");
            }
            if (contentEnvironment == null)
            {
                throw new ArgumentNullException("contentEnvironment");
            }

            // Imports the questionnaire as it is, returning the environment's own success flag.
            return contentEnvironment.Import(questionnaire, queryOverride);
        }

        public static bool Save(Nodes.Workflow.IProject project, string path,
            QueryOverrideContentItem queryOverride)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // A new environment is created at path for the project's own ContentId, and the save
            // then follows the template route of the overload above.
            IContentEnvironment<Interface.Nodes.IRootnode> contentEnvironment =
                ContentEnvironmentFactory.Instance.Create(path,
                    ((Interface.Nodes.IRootnode)project).ContentId);

            return Save(project, contentEnvironment, queryOverride);
        }

        public static bool Save(IQuestionnaire questionnaire, string path,
            QueryOverrideContentItem queryOverride)
        {
            // Creates an environment at path for the questionnaire's ContentId and imports into it
            // without a template step.
            IContentEnvironment<Interface.Nodes.IRootnode> contentEnvironment =
                ContentEnvironmentFactory.Instance.Create(path,
                    ((Interface.Nodes.IRootnode)questionnaire).ContentId);

            return Save(questionnaire, contentEnvironment, queryOverride);
        }

        #endregion
    }
}
