/*
 * Handler signature for menu pop-up events that carry the chosen menu.
 */
namespace Zenleza.OC.Design.Common
{
	public delegate void MenuPopUpEventHandler (object sender, MenuPopUpEventArgs e);
}
