using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Conversion {
    /// <summary>
    /// Base class for template handling
    /// </summary>
    public abstract class TemplateFactory {

        /// <summary>
        /// Gets a ContentId from a virtual name or null depending on the Template configuration
        /// </summary>
        /// <param name="virtualName">Virtual name</param>
        /// <returns>The reference to the template or null to label the control that should have a templated attached as unused</returns>
        public abstract ContentId GetTemplateItemReference(string virtualName);

        /// <summary>
        /// Applies the about active template on the supplied project
        /// </summary>
        /// <param name="project">Project to apply template on</param>
        public void ApplyTemplate(IProject project, bool forceOverwrite) {
            // Visits the nodes in preorder, so each parent gets its template before its children.
            foreach (IWorkflowNode workflowNode in project.Preorder) {
                // When forceOverwrite is false each node decides whether to keep its existing
                // content.
                workflowNode.ApplyTemplate(this, forceOverwrite);
            }   
        }

        /// <summary>
        /// Eleminiates all template controls in the project
        /// </summary>
        /// <param name="project">Project to be Clean</param>
        public static void Clean(IProject project) {
            // Removal runs on the given project itself; nothing is copied first.
            foreach (IWorkflowNode workflowNode in project.Preorder) {
                workflowNode.RemoveTemplates();
            }
        }
    }
}
