/*
 * Communication exception for a project that cannot be found. Both constructors format the
 * description resource with the project name and keep the name. The second also records the inner
 * exception, as when the SOAP error mapping builds it from a matched message.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class ProjectNotFoundException : OnlineConsultantCommunicationException
    {
        private readonly string _projectName;

        public ProjectNotFoundException(string projectName)
            : base(Properties.Resources.ProjectNotFoundTitle,String.Format(Properties.Resources.ProjectNotFoundDescription, projectName))
        {                        
            _projectName = projectName;
        }

        public ProjectNotFoundException(string projectName, Exception innerException)
            : base(Properties.Resources.ProjectNotFoundTitle, String.Format(Properties.Resources.ProjectNotFoundDescription, projectName), innerException)
        {            
            _projectName = projectName;
        }

        public string ProjectName
        {
            get { return _projectName; }
        }
    }
}
