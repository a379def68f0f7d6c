/*
 * Menu choices, and the contract for a control that supplies File and Edit menus and reacts to
 * their pop-up.
 */
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common
{
    public enum MenuChoice
    {
        File,
        Edit
    }

    public interface IMenuControl
    {
        Menu GetMenu(MenuChoice mnuChoice);
        void OnPopUp(object sender, MenuPopUpEventArgs e);

        event MenuPopUpEventHandler MenuChanged;
    }
}
