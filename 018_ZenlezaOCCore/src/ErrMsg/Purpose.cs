/*
 * Message constants reported by a purpose when its owner project or one of its item collections is
 * missing, null or initialised twice. The private constructor prevents instances.
 */
using System;

namespace Zenleza.OC.Core.ErrMsg
{
    class Purpose
    {
        /// <summary>
        /// These three apply when a collection was never loaded and no matching OnInit event
        /// handler exists to load it.
        /// </summary>
        public const string NoInitPhasesHandler = "Purpose Error: Purpose's Phase collection has not been initialized and no OnInitPhases event handler has been set.";
        public const string NoInitActivitySetsHandler = "Purpose Error: Purpose's ActivitySet collection has not been initialized and no OnInitActivitySets event handler has been set.";
        public const string NoInitActionsHandler = "Purpose Error: Purpose's Action collection has not been initialized and no OnInitActions event handler has been set.";
        /// <summary>
        /// These apply when a required project or collection reference was set to null instead of a
        /// value.
        /// </summary>
        public const string OwnerProjectNull = "Purpose Error: Purpose's Project is null. Must be defined.";
        public const string PhasesNull = "Purpose Error: Purpose's Phase collection is null. Must be defined.";
        public const string ActivitySetsNull = "Purpose Error: Purpose's ActivitySet collection is null. Must be defined.";
        public const string ActivitiesNull = "Purpose Error: Purpose's Activity collection is null. Must be defined.";
        public const string ActionsNull = "Purpose Error: Purpose's Action collection is null. Must be defined.";
        /// <summary>
        /// Used when a project is assigned to a purpose that already has one.
        /// </summary>
        public const string ProjectAlreadyInitialized = "Purpose Error: Trying to initialize the Purpose's project, but the project has already been initialized.";

        private Purpose()
        {
        }
    }
}
