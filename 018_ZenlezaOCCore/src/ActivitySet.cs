using Zenleza.OC.Core.Builders;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// Collection of activities in a project
    /// </summary>
    [PropertyInfoList()]
    public class ActivitySet :
        ItemBase
    {

        /// <summary>
        /// For IoC only. Do not use.
        /// </summary>
        public ActivitySet()
        { }

        /// <summary>
        /// Create an ActivitySet with a specified ExecutionContext
        /// </summary>
        public ActivitySet(IOcExecutionContext executionContext)
            : base(executionContext)
        { }

        /// <summary>
        /// Create an ActivitySet with a specified ExecutionContext
        /// </summary>
        internal ActivitySet(IOcExecutionContext executionContext, bool? autoCloseIfPossible)
            : base(executionContext, autoCloseIfPossible)
        { }

        /// <summary>
        /// Gets the fully-qualified class name of this ItemBase
        /// </summary>
        public override string ClassName
        {
            get
            {
                // Must match the ActivitySet case in BuilderUtils.CreateItem, so that a stored
                // item is rebuilt with this type.
                return ClassNameConverter.ActivitySetClassName;
            }
        }

        /// <summary>
        /// Create a new Activity object with the current ExecutionContext
        /// </summary>
        internal override ItemBase NewChildItem()
        {
            // Children of an ActivitySet are Activities that share this set's execution context.
            return new Activity(_executionContext);
        }

    }
}
