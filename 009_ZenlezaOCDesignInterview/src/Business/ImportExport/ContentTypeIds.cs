/*
 * Defines the well-known content type ids, each obtained through CreateContentTypeId so it is the
 * same interned instance any other caller gets for that name.
 */
namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public static class ContentTypeIds
    {
        public static ContentTypeId Project = ContentTypeId.CreateContentTypeId("Project");
        
        public static ContentTypeId Questionnaire = ContentTypeId.CreateContentTypeId("Questionnaire");
        
        public static ContentTypeId Script = ContentTypeId.CreateContentTypeId("Script");

        public static ContentTypeId ScriptCompiled = ContentTypeId.CreateContentTypeId("ScriptCompiled");
        
        public static ContentTypeId Formdata = ContentTypeId.CreateContentTypeId("Formdata");
        
        public static ContentTypeId OcConfigXml = ContentTypeId.CreateContentTypeId("OcConfigXml");
        
        public static ContentTypeId InfoPath = ContentTypeId.CreateContentTypeId("InfoPath");

        /// <summary>
        /// The registered name is "File", not the field name, so lookups by name must use "File".
        /// </summary>
        public static ContentTypeId FileRepositoryFile = ContentTypeId.CreateContentTypeId("File");

        public static ContentTypeId SystemParameter = ContentTypeId.CreateContentTypeId("SystemParameter");
    }
}
