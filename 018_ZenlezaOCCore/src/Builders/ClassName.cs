using System;

using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

using ErrMsg = Zenleza.OC.Core.ErrMsg.Item;

namespace Zenleza.OC.Core.Builders
{
    /// <summary>
    /// The explicit values 1 to 5 may be stored, so they should keep their numbers.
    /// </summary>
    internal enum ClassName
    {
        /// <summary> Used for specifying a project. </summary>
        Project = 1,
        /// <summary> Used for specifying a phase. </summary>
        Phase = 2,
        /// <summary> Used for specifying a set of activities. </summary>
        ActivitySet = 3,
        /// <summary> Used for specifying an activity. </summary>
        Activity = 4,
        /// <summary> Used for specifying an action. </summary>
        Action = 5
    }
}
