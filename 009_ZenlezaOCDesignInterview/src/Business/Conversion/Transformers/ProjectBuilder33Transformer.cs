/*
 * Upgrades a workflow project from version 3.2 to 3.3 by writing the supplied OCMS version onto
 * the project and marking it as converted.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Transformers
{
    internal class ProjectBuilder33Transformer : BaseWorkflowConverter
    {
        private readonly Version _ocmsVersion;

        public ProjectBuilder33Transformer(Version ocmsVersion)
        {
            _ocmsVersion = ocmsVersion;
        }

        public override Version SourceVersion => new Version(3, 2);

        public override Version TargetVersion => new Version(3, 3);

        protected override void Transform(IProject inputProject)
        {
            // The version passed to the constructor is stored as text; for example, new Version(3,
            // 3, 1) becomes "3.3.1".
            inputProject.OcmsVersion = _ocmsVersion.ToString();
            inputProject.ProjectWasConvertedFromPreviousVersion = true;
        }
    }
}
