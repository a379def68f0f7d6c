/*
 * Signature of handlers that receive a changed permission binding.
 */
namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
    public delegate void PermissionBindingEventHandler(object sender, PermissionBindingEventArgs e);
}
