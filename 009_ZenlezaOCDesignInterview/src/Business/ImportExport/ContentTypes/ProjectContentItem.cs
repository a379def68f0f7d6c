/*
 * Wraps one interview project for import and export, holding it either as a legacy core Project or
 * as a builder IProject and converting between the two on demand. A legacy project can be used as
 * a builder project when its StaticData holds a "BuilderProject" XML string. GetRootnode rebuilds
 * an IProject from that string. LegacyProject goes the other way: it converts the IProject and
 * stores its XML under the same key. Serialize always writes the legacy XML form, while
 * Deserialize accepts either format and fills the ContentId from whichever model it loaded.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.Conversion.OC;
using Zenleza.OC.Design.Interview.Business.Conversion.Transformers;
using Zenleza.OC.Design.Interview.Business.Conversion.Xml;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Conversion.Xml;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Project = Zenleza.OC.Core.Project;

#endregion

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    public sealed class ProjectContentItem : ContentItemBase
    {
        /// <summary>
        /// _legacyProject and _project are filled lazily from each other by LegacyProject and
        /// Project; Name and GetStringAttribute prefer _project whenever it is set.
        /// </summary>
        private Project _legacyProject;
        private IProject _project;
        private bool _isLegacyProject;
        /// <summary>
        /// Handed to BackwardsCompatibilityFacade.CreateConverter in GetRootnode; Analyze sets it
        /// to false and nothing sets it back.
        /// </summary>
        private bool _throwProjectSavedByNewerVersionException = true;

        public ProjectContentItem(Project project, ContentId id)
            : base(id)
        {
            _legacyProject = project;
            // A project without builder XML stays legacy; otherwise the IProject is built right
            // away, which also runs the version converter while the flag is still true.
            _isLegacyProject = GetBuilderProjectXml(project) == null;
            if (!_isLegacyProject)
            {
                _project = (IProject)GetRootnode();
            }
        }

        public ProjectContentItem(IProject project)
            : base(project.ContentId)
        {
            _project = project;
            _isLegacyProject = false;
        }

        /// <summary>
        /// Leaves both models empty until Deserialize fills them and the id.
        /// </summary>
        public ProjectContentItem()
        {
        }

#region Properties

        public Project LegacyProject
        {
            get
            {
                // Converts only once and caches the result; the builder XML is stored so a later
                // GetRootnode can rebuild the same workflow from it.
                if (_legacyProject == null && _project != null)
                {
                    _legacyProject = OcCoreWorkflowConverter.Convert(_project);
                    _legacyProject.StaticData["BuilderProject"] = XmlWorkflowConverter.Convert(_project).OuterXml;
                }
                return _legacyProject;
            }
        }

        private IProject Project
        {
            get
            {
                // Built lazily only for legacy projects; GetRootnode throws
                // NonProjectBuilderProjectException when the legacy project has no BuilderProject
                // XML.
                if (_project == null && _isLegacyProject && _legacyProject != null)
                {
                    _project = (IProject)GetRootnode();
                }
                return _project;
            }
        }

        public override string Name
        {
            get
            {
                if (_project == null)
                    return _legacyProject.Name;
                else
                    return _project.Id;
            }
        }

        public override ContentTypeId TypeId
        {
            get
            {
                return ContentTypeIds.Project;
            }
        }

#endregion

        public override IEnumerable<ContentId> Analyze()
        {
            // Because this is an iterator, this line runs only when enumeration starts; clearing
            // the flag first makes any lazy GetRootnode call below pass false to the converter.
            _throwProjectSavedByNewerVersionException = false;
            // Walks every node of the project tree in preorder and yields each external resource
            // id it reports, without removing duplicates.
            foreach (var node in Project.Preorder)
            {
                foreach (var analyzedItem in node.GetExternalResources())
                {
                    yield return analyzedItem;
                }
            }
        }

        protected override Stream Serialize(Stream stream, bool rewind)
        {
            // Both models are written in the legacy XML format; an IProject survives the round
            // trip through the BuilderProject XML that LegacyProject embeds.
            var writer = new XmlProjectWriter();
            var xmlDocument = writer.Save(LegacyProject);
            return GetStream(xmlDocument, Encoding.UTF8, stream, rewind);
        }

        public override void Deserialize(Stream data)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(data);
            // The document format picks the branch: builder workflow XML yields an IProject, and
            // anything else is read as a legacy project.
            if (XmlWorkflowBuilder.IsSupported(xmlDocument))
            {
                _project = XmlWorkflowBuilder.Build(xmlDocument, NodeFactory.Instance);
                if (_project == null) throw new NullReferenceException("_project was null. XmlWorkflowBuilder.Build did not produce a valid Project object");
                var name = _project.Id;
                // Without an id the project's own ContentId is adopted; with one, the existing id
                // is assigned to the project, so both refer to the same ContentId.
                if (_id == null)
                {
                    _id = _project.ContentId;
                    _id.Name = name;
                }
                else
                {
                    _id.Name = name;
                    _project.ContentId = _id;
                }
                _id.Description = _project.Description;
                _id.FriendlyName = _project.Text;
                _isLegacyProject = false;
            }
            else
            {
                var reader = new XmlProjectReader();
                _legacyProject = reader.Load(xmlDocument.DocumentElement);
                if (_id == null)
                {
                    // Name resolves to the legacy project's name here as long as no IProject has
                    // been set.
                    _id = new ContentId(Name, TypeId);
                }
                else
                {
                    _id.Name = Name;
                }
                _id.Description = _legacyProject.Description;
                _id.FriendlyName = _legacyProject.Text;
                _isLegacyProject = true;
            }
        }

        /// <summary>
        /// Get all content items that this content item depends on, such as each member of group or metadata group collection, 
        /// or actions in a guideview or lookupview.
        /// </summary>
        public override List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
        {
            if (targetEnvironment == null)
                throw new ArgumentNullException("targetEnvironment");
            var result = base.GetEmbeddedContentItems(targetEnvironment, versionProvider);
            // Reading Project may build the IProject lazily here, which throws for a legacy
            // project without builder XML.
            if (Project != null)
            {
                result.AddRange(Project.GetAllEmbeddedContentItems(targetEnvironment, versionProvider));
            }
            return result;
        }

        public override IRootnode GetRootnode()
        {
            var xml = new XmlDocument();
            // Each call builds a fresh IProject from the stored XML; reading LegacyProject first
            // ensures _legacyProject is set for the name lookup below.
            var localProject = LegacyProject;
            var builderProjectXml = GetBuilderProjectXml(localProject);
            if (builderProjectXml == null)
            {
                throw new NonProjectBuilderProjectException(localProject.Name);
            }
            xml.LoadXml(builderProjectXml);
            var builder = BackwardsCompatibilityFacade.CreateBuilder(xml);
            var project = builder.Build();
            project.ContentId = this.Id;
            var name = _legacyProject.Name;
            project.ContentId.Name = name;

            // Only the key's presence matters; its value is not read.
            if(localProject.StaticData.ContainsKey("WEChanged"))
            {
                project.WEChanged = true;
            }

            var converter = BackwardsCompatibilityFacade.CreateConverter(project, _throwProjectSavedByNewerVersionException);
            // converter becomes null when a workflow is imported that version is up to date with the current version of the build tool
            if (converter != null)
            {
                converter.Convert(project, true);
            }

            return project;
        }

        /// <summary>
        /// Returns null when the entity has no BuilderProject entry, which is how legacy projects
        /// are told apart.
        /// </summary>
        private static string GetBuilderProjectXml(Zenleza.OC.Shared.IDataEntity ocProject)
        {
            string xml;
            ocProject.StaticData.TryGetValue("BuilderProject", out xml);
            return xml;
        }


        protected override string GetStringAttribute(string attributeName)
        {
            // Name, Text and Description come from the IProject when one is set and otherwise from
            // the legacy project; any other attribute goes to the base class.
            switch (attributeName)
            {
                case "Name":
                    if (_project == null)
                        return _legacyProject.Name;
                    else
                        return _project.Id;

                case "Text":
                    if (_project == null)
                        return _legacyProject.Text;
                    else
                         return _project.Text;

                case "Description":
                    if (_project == null)
                        return _legacyProject.Description;
                    else
                         return _project.Description;
            }

            return base.GetStringAttribute(attributeName);
        }
    }
}
