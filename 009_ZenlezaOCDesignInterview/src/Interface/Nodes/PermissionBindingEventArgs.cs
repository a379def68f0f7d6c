using System;

namespace Zenleza.OC.Design.Interview.Interface.Nodes
{
  /// <summary>
  /// Event data carrying a permission binding.
  /// </summary>
  public class PermissionBindingEventArgs : EventArgs
  {
    private readonly IPermissionBinding _permissionBinding;

    /// <summary>
    /// Create a new eventargs
    /// </summary>
    /// <param name="permissionBinding">The permission binding.</param>
    public PermissionBindingEventArgs(IPermissionBinding permissionBinding)
    {
      // A null binding is rejected here, so handlers can read PermissionBinding without a null
      // check.
      if (permissionBinding == null)
        throw new ArgumentNullException("permissionBinding");
      _permissionBinding = permissionBinding;
    }

    /// <summary>
    /// Gets the permission binding.
    /// </summary>
    public IPermissionBinding PermissionBinding
    {
      get { return _permissionBinding; }
    }

  }
}
