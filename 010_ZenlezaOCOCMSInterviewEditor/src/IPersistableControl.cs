/*
 * A menu control that also reports whether it closes when its form closes.
 */
namespace Zenleza.OC.OCMS.InterviewEditor
{
    public interface IPersistableControl : IMenuControl
    {
        bool CloseOnFormClose();
    }
}
