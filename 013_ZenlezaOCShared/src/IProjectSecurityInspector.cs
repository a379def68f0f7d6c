/*
 * Answers whether the current user, or a given role, may see or start projects and items.
 */
namespace Zenleza.OC.Shared
{
	using System;
	using System.Collections.Generic;
	/// <summary>
	/// Summary description for IProjectSecurityInspector.
	/// </summary>
	public interface IProjectSecurityInspector
	{
		bool CanStartProject(IProject project);
		bool CanSeeProject(IProject project);
		bool CanStartItem(IItemBase item);
		/// <summary>
		/// The caller owns userRolesCache, keyed by string to a role result. Passing the same
		/// dictionary to later calls lets them share those results.
		/// </summary>
		bool CanStartItem(IItemBase item, IDictionary<string, bool> userRolesCache);
		/// <summary>
		/// userPermissionCache is keyed by an item and a PermissionType pair, so results for one
		/// item under different permissions are stored apart.
		/// </summary>
		bool CanStartItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache);
		bool CanStartItem(IItemBase item, IDictionary<string, bool> userRolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache);
		bool CanSeeItem(IItemBase item);
		bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRolesCache);
		bool CanSeeItem(IItemBase item, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache);
		bool CanSeeItem(IItemBase item, IDictionary<string, bool> userRolesCache, IDictionary<Tuple<IItemBase, PermissionType>, bool> userPermissionCache);
		bool CanRoleStartItem(IProjectRole role, IItemBase item);
		bool CanRoleSeeItem(IProjectRole role, IItemBase item);
		/// <summary>
		/// Checks membership for the current user. The overload below also takes the string-keyed
		/// role cache.
		/// </summary>
		bool UserIsInRole(IProjectRole role);
		bool UserIsInRole(IProjectRole role, IDictionary<string, bool> userRolesCache);
		IEnumerable<IItemBase> GetVisibleActivityActivities(IProject project);

	}
}
