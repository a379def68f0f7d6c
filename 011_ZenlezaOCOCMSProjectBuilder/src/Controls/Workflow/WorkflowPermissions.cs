namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    public enum WorkflowPermissions {
        Read,
        Write,
        None
    }
}
