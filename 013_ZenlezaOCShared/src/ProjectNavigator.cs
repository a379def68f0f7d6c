/*
 * Extension lookups on IProject that find a purpose by name and choose the owner role; both scan
 * linearly and return the first match.
 */
using System;
using System.Linq;

namespace Zenleza.OC.Shared
{
  /// <summary>
  /// Provides search functions for finding role, purpose, item, etc. on
  /// IProject.
  /// </summary>
  public static class ProjectNavigator
  {
    /// <summary>
    /// Retrieves the IPurpose instance which represents a purpose with given 
    /// name. If given name does not exist, null is returned. Matching is 
    /// done in a case INsensitive way.
    /// </summary>
    /// <param name="purposeName">
    /// Name of purpose to search for.
    /// </param>
    /// <returns>
    /// Instance of IPurpose from given project that represents the purpose
    /// with given name. Null if no such purpose exist.
    /// </returns>
    public static IPurpose GetPurposeByName(
        this IProject project, string purposeName)
    {
      // The first match wins. A null purposeName matches only a purpose whose Name is also null,
      // because OrdinalIgnoreCase.Equals treats two nulls as equal.
      foreach (IPurpose purpose in project.ProjectPurposes)
      {
        if (StringComparer.OrdinalIgnoreCase.Equals(
            purposeName, purpose.Name))
        {
          return purpose;
        }
      }

      return null;
    }

    /// <summary>
    /// Retrieves the role for project owner. This function will explicitly 
    /// search for the role which has IsProjectOwner property set to true. 
    /// If no such role exists in the project, it will retrieve the first 
    /// role in the project.
    /// </summary>
    /// <returns>
    /// IProjectRole instance representing the owner role for a given project.
    /// </returns>
    /// <exception cref="OCException">
    /// Project role collection is null.
    /// </exception>
    public static IProjectRole GetProjectOwnerRole(
        this IProject project)
    {
      NamedEntityCollection roles = project.Roles;

      if (roles == null)
      {
        throw new OCException("Role collection cannot be null.");
      }

      // A role with the explicit owner flag takes priority over collection order.
      foreach (IProjectRole role in roles)
      {
        if (role.IsProjectOwner)
        {
          return role;
        }
      }

      // Falls back to the first role in collection order; an empty collection yields null instead
      // of an exception.
      if (roles.Count > 0)
      {
        return (IProjectRole)roles.First();
      }

      return null;
    }
  }
}
