/*
 * Lets a control supply its File or Edit menu, raise a menu-change event and handle pop-up
 * notifications.
 */
namespace Zenleza.OC.OCMS.InterviewEditor
{
    using System.Windows.Forms;

    public enum MenuChoice { File, Edit }

    public delegate void MenuPopUpEventHandler(object sender, MenuPopUpEventArgs e);

    public interface IMenuControl
    {
        event MenuPopUpEventHandler MenuChanged;
        Menu GetMenu(MenuChoice mnuChoice);
        void OnPopUp(object sender, MenuPopUpEventArgs e);
    }
}
