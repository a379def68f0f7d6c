using Zenleza.OC.Core.Builders;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// Defines an Activity in an OpenClient Project
    /// </summary>
    [PropertyInfoList()]
    public class Activity :
        ItemBase
    {

        /// <summary>
        /// For IoC only. Do not use.
        /// </summary>
        public Activity()
        { }

        /// <summary>
        /// Creates an Activity with the provided Execution Context
        /// </summary>
        public Activity(IOcExecutionContext executionContext)
            : base(executionContext)
        { }

        /// <summary>
        /// Creates an Activity with the provided Execution Context
        /// </summary>
        /// <param name="executionContext">IOcExecutionContext for this Activity</param>
        /// <param name="autoCloseIfPossible">Override normal logic for determining if an Action (or any ItemBase) should be auto-closed if possible</param>
        internal Activity(IOcExecutionContext executionContext, bool? autoCloseIfPossible)
            : base(executionContext, autoCloseIfPossible)
        { }


        /// <summary>
        /// Gets the fully-qualified class name of this Activity
        /// </summary>
        public override string ClassName
        {
            get
            {
                // Must equal the "Core.Compatibility.Activity" case in BuilderUtils.CreateItem, so
                // that a stored item is rebuilt as an Activity.
                return ClassNameConverter.ActivityClassName;
            }
        }


        /// <summary>
        /// Creates an Action object with the ExecutionContext of this Activity
        /// </summary>
        internal override ItemBase NewChildItem()
        {
            // Children of an Activity are Actions, and they share this Activity's execution
            // context.
            return new Action(_executionContext);
        }

    }
}
