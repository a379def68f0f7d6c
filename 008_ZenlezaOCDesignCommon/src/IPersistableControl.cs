/*
 * A menu control that says whether it closes with its hosting form.
 */
namespace Zenleza.OC.Design.Common
{
    public interface IPersistableControl : IMenuControl
    {
        bool CloseOnFormClose();
    }
}
