/*
 * Invalid-template exception raised when an InfoPath template cannot be opened in the advanced
 * workflow designer. Only the description resource is formatted, with the template as placeholder
 * 0, and the template value is kept for later reading.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class CouldNotOpenInfoPathInAdvanceWorkflowDesigner : InvalidInfoPathTemplateException
    {
        private readonly string _infoPathTemplate;

        public CouldNotOpenInfoPathInAdvanceWorkflowDesigner(string infoPathTemplate)            
            : base(Properties.Resources.CouldNotOpenInfoPathInAdvanceWorkflowDesignerTitle,
            String.Format(Properties.Resources.CouldNotOpenInfoPathInAdvanceWorkflowDesignerDescription, infoPathTemplate))
        {            
            _infoPathTemplate = infoPathTemplate;
        }

        public string InfoPathTemplate
        {
            get { return _infoPathTemplate; }
        }
    }
}
