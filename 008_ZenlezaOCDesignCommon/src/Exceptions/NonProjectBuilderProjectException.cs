/*
 * Friendly exception for a project that is not a project-builder project. The description resource
 * is formatted with the project name, which is also kept and exposed through ProjectName.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class NonProjectBuilderProjectException : OcmsFriendlyException
    {
        private readonly string _projectName;

        public NonProjectBuilderProjectException(string projectName)            
            : base(Properties.Resources.NonProjectBuilderProjectExceptionTitle,
            String.Format(Properties.Resources.NonProjectBuilderProjectExceptionDescription, projectName))
        {
            _projectName = projectName;
        }

        public string ProjectName
        {
            get { return _projectName; }
        }
    }
}
