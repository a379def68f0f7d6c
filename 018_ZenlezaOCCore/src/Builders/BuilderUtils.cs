/*
 * Static helpers for the project builders. They replace an entity's static or dynamic data with
 * its resource wrapper and return the wrapper's Data text. They also turn a stored class name into
 * a new ItemBase of the matching type, and format resource names for workflow instances and
 * templates.
 */
using System;
using System.Xml.Serialization;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// Provide static methods that are used in the Project builder class.
    /// </summary>
    class BuilderUtils
    {
        #region Constructors
        private BuilderUtils()
        {

        }
        #endregion

        public static string GetEntityStaticData(DataEntity entity)
        {
            // The first call swaps entity.StaticData for a wrapper built from it; later calls find
            // the wrapper and reuse it. The dynamic-data helper below works the same way.
            var dataRessource = entity.StaticData as StaticDataRessource;
            if (dataRessource == null)
            {
                dataRessource = new StaticDataRessource(entity.StaticData);
                entity.StaticData = dataRessource;
            }
            return dataRessource.Data;
        }
        public static string GetEntityDynamicData(DataEntity entity)
        {
            var dataRessource = entity.DynamicData as DynamicDataRessource;
            if (dataRessource == null)
            {
                dataRessource = new DynamicDataRessource(entity.DynamicData);
                entity.DynamicData = dataRessource;
            }
            return dataRessource.Data;
        }

        /// <summary>
        /// Examines the className parameter and creates the appropriate ItemBase-derived object based on the value.
        /// </summary>
        public static ItemBase CreateItem(string className, bool? autoCloseIfPossible, IOcExecutionContext executionContext)
        {
            if (className == null)
                throw new ArgumentNullException(nameof(className));

            // Exact, case-sensitive match, unlike ClassNameConverter.GetClassId: "core.root" is
            // accepted there but throws here. The Project branch takes only the context, so
            // autoCloseIfPossible does not reach it.
            switch (className)
            {
                case "Core.Root":
                    return new Project(executionContext);
                case "Core.Compatibility.Phase":
                    return new Phase(executionContext, autoCloseIfPossible);
                case "Core.Compatibility.ActivitySet":
                    return new ActivitySet(executionContext, autoCloseIfPossible);
                case "Core.Compatibility.Activity":
                    return new Activity(executionContext, autoCloseIfPossible);
                case "Core.Compatibility.Action":
                    return new Action(executionContext, autoCloseIfPossible);
            }
            throw new DataIntegrityException(ErrMsg.Builder.InvalidClassName(className));
        }
    }

    internal static class ResourceNames
    {
        public static string GetResourceNameForWorkflowInstance(long workflowInstanceId)
        {
            // For example, instance 42 gives "WfI:42", and a template named X gives "WfT:X".
            return $"WfI:{workflowInstanceId}";
        }
        public static string GetResourceNameForWorkflowTemplate(string workflowTemplateName)
        {
            return $"WfT:{workflowTemplateName}";
        }
    }
}
