/*
 * Invalid-template exception for an InfoPath template whose package has no manifest. The title
 * resource is used as is, while the description is formatted with the given template, which is
 * also kept for callers.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class CouldNotFindManifestInXsnException : InvalidInfoPathTemplateException
    {
        private readonly string _infoPathTemplate;

        public CouldNotFindManifestInXsnException(string infoPathTemplate)        
            : base(Properties.Resources.CouldNotFindManifestInXsnTitle,
            String.Format(Properties.Resources.CouldNotFindManifestInXsnDescription, infoPathTemplate))
        {            
            _infoPathTemplate = infoPathTemplate;
        }

        public string InfoPathTemplate
        {
            get { return _infoPathTemplate; }
        }
    }
}
