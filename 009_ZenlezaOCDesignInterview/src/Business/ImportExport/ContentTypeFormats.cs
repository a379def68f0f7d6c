/*
 * Maps each content type id to its file formats, each given as an extension and a MIME type. The
 * table is filled on the first lookup. Lookups go in both directions: from an id to its formats,
 * and from an extension back to the id that lists it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public static class ContentTypeFormats
    {
        /// <summary>
        /// This table is empty until the first call to either public method, which fills it through
        /// FillFormats.
        /// </summary>
        static readonly Dictionary<ContentTypeId, Format[]> _formats = new Dictionary<ContentTypeId, Format[]>();

        public static Format[] GetFormatsFromContentTypeId(ContentTypeId id)
        {
            if (_formats.Count < 1) FillFormats();
            // An id missing from the table makes the dictionary indexer throw
            // KeyNotFoundException.
            return _formats[id];
        }

        public static ContentTypeId GetContentTypeFromExtension(string extension)
        {
            if (_formats.Count < 1) FillFormats();

            foreach (var pair in _formats)
            {
                foreach (var format in pair.Value)
                {
                    // The comparison is ordinal and case-sensitive, and the extension needs its
                    // leading dot. ".ocfx" returns Formdata, while ".OCFX" or "ocfx" reaches the
                    // throw below.
                    if (format.FileExtension == extension)
                        return pair.Key;
                }
            }
            // Every extension in the table occurs once, so the first match is the only one.
            throw new Exception("Error getting content type from extension: " + extension);
        }

        private static void FillFormats()
        {
            _formats.Add(ContentTypeIds.FileRepositoryFile, 
                new[] { new Format(".ocrfx", "application/binary") });

            _formats.Add(ContentTypeIds.Formdata, 
                new[] { new Format(".ocf", "text/xml"), new Format(".ocfx", "text/xml")});

            _formats.Add(ContentTypeIds.InfoPath,
                new[] { new Format(".xsn", "application/octet-stream") });

            _formats.Add(ContentTypeIds.OcConfigXml,
                new[] { new Format(".occonfig", "text/xml") });
            
            _formats.Add(ContentTypeIds.Project,
                new[]{new Format(".ocp", "text/xml"), new Format(".ocpx", "text/xml")});
            
            _formats.Add(ContentTypeIds.Questionnaire,
                new[]{new Format(".ocq", "text/xml"), new Format(".ocqx", "text/xml"), new Format(".ief", "text/xml")});
            
            _formats.Add(ContentTypeIds.Script,
                new[] { new Format(".cs", "text/xml"), new Format(".occsx", "text/xml") });

            _formats.Add(ContentTypeIds.SystemParameter,
                new[] { new Format(".ocspx", "text/xml") });
        }
    }
}
