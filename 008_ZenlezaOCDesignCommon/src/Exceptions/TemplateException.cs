/*
 * Defines a serializable OcmsFriendlyException for template errors, built from either a causing
 * exception or an explicit title and description.
 */
namespace Zenleza.OC.Design.Common.Exceptions 
{
    using System;
    using Zenleza.OC.Design.Common.Properties;   
    
    [Serializable]
    public class TemplateException : OcmsFriendlyException
    {
        /// <summary>
        /// string.Format embeds the inner exception's ToString() text into the description
        /// resource.
        /// </summary>
        public TemplateException(Exception innerException)
            : base(Resources.TemplateErrorTitle, string.Format(Resources.TemplateErrorDescription, innerException), innerException)
        {
        }

        public TemplateException(string title, string description) : base(title, description)
        {
            
        }
    }
}
