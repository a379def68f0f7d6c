using System;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Transformers {
    /// <summary>
    /// Base class for a workflow converter.
    /// <para>NOTE: It is important that the Convert methods will at no time cause validation errors</para>
    /// </summary>
    public abstract class BaseWorkflowConverter : IWorkflowConverter {

        /// <summary>
        /// Versions mark the format steps; CompositeConverter orders and chains its converters by
        /// SourceVersion.
        /// </summary>
        public abstract Version SourceVersion { get; }
        public abstract Version TargetVersion { get; }

        public IProject Convert(IProject project, bool modifyExisting) {
            if (!modifyExisting) {
                // The clone is transformed and returned, and the input is left untouched.
                var clonedProject = (IProject)NodeCloner.Clone(project);
                Transform(clonedProject);
                return clonedProject;
            }
            
            Transform(project);
            return project;
        }

        protected abstract void Transform(IProject inputProject);

    }
}
