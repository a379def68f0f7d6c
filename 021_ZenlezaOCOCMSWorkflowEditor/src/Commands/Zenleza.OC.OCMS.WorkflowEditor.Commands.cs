namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    using System;
    using System.Windows.Forms;

    using Prop = Zenleza.OC.OCMS.WorkflowEditor.Properties;
    using Zenleza.OC.AdminServiceWrapper;
    using Zenleza.OC.Core;
    using Zenleza.OC.Design.Common;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.Design.Interview.Business;
    using Zenleza.OC.Design.Interview.Business.ProjectList;
    using Zenleza.OC.Design.Interview.Business.ItemWidget;
    using Zenleza.OC.Design.Interview.Business.MediaData;
    using Zenleza.OC.Design.Interview.Business.MediaData.Media;
    using Zenleza.OC.Design.Interview.Business.MediaData.MediaCombination;
    using Zenleza.OC.Design.Interview.Business.Library;
    using Zenleza.OC.Design.Interview.Business.Library.Annotations;
    using Zenleza.OC.Shared.Workflow;
    using Zenleza.OC.OCMS.WorkflowEditor.Newdialogs;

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
