/*
 * Collects the string identifiers for node types as public constants, so code that needs a type id
 * can refer to a named field instead of repeating the literal. Because they are const, the values
 * are copied into calling assemblies at compile time, so changing one requires rebuilding every
 * assembly that uses it.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    /// <summary>
    /// Holds only constants and has no instance state of its own.
    /// </summary>
    public class NodeTypeIds
    {
        public const string ResumeLink = "resume";
        public const string ShowStreamerActivity = "streameractivity";
        public const string Button = "button";
        public const string CheckBox = "checkbox";
        public const string Codepicker = "codepicker";
        public const string Divider = "divider";
        public const string DropDown = "dropdown";
        public const string Filestore = "filestore";
        /// <summary>
        /// Field name and value differ here: Heading has the value "header".
        /// </summary>
        public const string Heading = "header";
        public const string Helptext = "helptext";
        public const string Html = "html";
        public const string IFrame = "iframe";
        public const string Image = "image";
        public const string Interview = "interview";
        public const string InterviewGroup = "interview_group";
        public const string Invitation = "invitation";
        public const string InvitationCommit = "invitation_commit";
        public const string Label = "label";
        public const string Link = "link";
        public const string Option = "option";
        public const string Page = "page";
        public const string Project = "project";
        public const string Questionnaire = "questionnaire";
        public const string RadioButton = "radiobutton";
        public const string Role = "role";
        public const string Script = "script";
        public const string SignApplet = "signapplet";
        public const string Signing = "signing";
        public const string Streamer = "streamer";
        public const string TextArea = "textarea";
        public const string TextBox = "textbox";
        public const string Transaction = "transaction";
        public const string TransactionCommit = "transaction_commit";
        public const string Variable = "variable";
        /// <summary>
        /// Likewise, WorkflowGroup has the value "group" rather than a form of its own name.
        /// </summary>
        public const string WorkflowGroup = "group";
        public const string InfoPath = "infopath";
        public const string DataSubmit = "datasubmit";
        public const string DynamicDropDown = "dynamicdropdown";
        public const string Annotation = "annotation";
    }
}
