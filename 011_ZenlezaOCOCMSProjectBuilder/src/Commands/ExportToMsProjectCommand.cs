/*
 * Exports a project to a file through the project export builder, which receives the target file
 * name and a fixed author string and does all of the writing in BuildProject. FileName is exposed
 * read-only so the background export wrapper can report the written file once Execute finishes.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using System;
using Zenleza.OC.Design.Interview.Business.Conversion.Exporter;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    internal class ExportToMsProjectCommand : ICommand
    {
        private readonly string _fileName;
        private readonly IProject _project;
        private readonly String _author = "Zenleza Process Designer";

        public ExportToMsProjectCommand(IProject project, string fileName)
        {
            _project = project;
            _fileName = fileName;
        }

        #region ICommand Members

        public bool ModifiesState
        {
            get { return false; }
        }

        internal string FileName
        {
            get { return _fileName; }
        }

        public void Execute()
        {
            ProjectExportBuilder exportBuilder = new ProjectExportBuilder
            {
                ExportFileName = _fileName,
                Author = _author
            };
            exportBuilder.BuildProject(_project);
        }

        #endregion
    }
}
