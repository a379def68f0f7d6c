namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    using System;
    using System.Windows.Forms;

    using Zenleza.OC.AdminServiceWrapper;
    using Zenleza.OC.Core;
    using Zenleza.OC.Design.Common;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.Design.Interview.Business;

    /// <summary>
    /// Flag indicating the state of a command. Also used to monitor if a command has been executed, undone or
    /// cancelled.
    /// </summary>
    [Flags]
    public enum CommandState
    {
        /// <summary>
        /// Each value is a distinct bit, so states can be combined and tested with a bitwise AND;
        /// no value is zero, so an unset field matches none of them.
        /// </summary>
        NotExecuted = 1,
        Executed = 2,
        Failed = 4,
        Cancelled = 8,
        Undone = 16
    }
    
    /// <summary>
    /// Tells the purpose rule check whether it runs after a purpose was deleted or as a plain
    /// check.
    /// </summary>
    public enum CheckAndCorrectPurposeRulesCause
    {
        PurposeDeleted,
        PurposeRuleCheck
    }

}
