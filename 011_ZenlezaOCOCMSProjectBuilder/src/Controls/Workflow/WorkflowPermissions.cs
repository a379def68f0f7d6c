/*
 * Enumerates workflow permission levels as none, read or write.
 */
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    public enum WorkflowPermissions {
        None,
        Read,
        Write
    }
}
