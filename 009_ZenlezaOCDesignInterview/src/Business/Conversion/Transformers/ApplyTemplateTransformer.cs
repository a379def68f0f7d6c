/*
 * Applies a TemplateFactory to a project tree by calling the factory's ApplyTemplate on every node
 * in preorder, with the overwrite flag fixed at construction.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Conversion.Localization;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Exceptions;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Transformers {
    internal class ApplyTemplateTransformer {
        private readonly TemplateFactory _template;
        private readonly bool _forceOverwrite;

        public ApplyTemplateTransformer(TemplateFactory template, string templateLocation, bool forceOverwrite) {
            if (template == null) {
                throw new ArgumentNullException("template");
            }

            if (templateLocation == null) {
                throw new ArgumentNullException("templateLocation");
            }

            _template = template;
            _forceOverwrite = forceOverwrite;
        }

        /// <summary>
        /// With modifyExisting false, the project goes to NodeCloner.Clone, and the recursive call
        /// with true applies the template to that result, which is returned instead of the
        /// argument.
        /// </summary>
        public IProject Apply(IProject project, bool modifyExisting) {
            if (!modifyExisting) {
                var clonedProject = (IProject)NodeCloner.Clone(project);
                return Apply(clonedProject, true);
            }
            
            _template.ApplyTemplate(project, _forceOverwrite);
            return project;
        }

        /// <summary>
        /// Static: removes templates from every preorder node without any instance.
        /// </summary>
        public static void Clean(IProject project) {
            TemplateFactory.Clean(project);
        }

    }
}
