/*
 * Invalid-template exception for a template whose manifest lacks a root schema. The fixed title
 * comes straight from resources, and the description embeds the given template string, which
 * InfoPathTemplate returns unchanged.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class CouldNotFindRootSchemaInManifestException : InvalidInfoPathTemplateException
    {
        private readonly string _infoPathTemplate;

        public CouldNotFindRootSchemaInManifestException(string infoPathTemplate)            
            : base(Properties.Resources.CouldNotFindRootSchemaInManifestTitle, 
            String.Format(Properties.Resources.CouldNotFindRootSchemaInManifestDescription, infoPathTemplate))
        {            
            _infoPathTemplate = infoPathTemplate;
        }

        public string InfoPathTemplate
        {
            get { return _infoPathTemplate; }
        }
    }
}
