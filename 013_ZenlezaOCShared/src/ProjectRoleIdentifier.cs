/*
 * Key pairing a project id with a role name, where role names compare case-insensitively for
 * equality and hashing, so it works as a dictionary or set key. CompareTo orders identifiers by
 * project id and then by role name.
 */
using System;

namespace Zenleza.OC.Shared
{
  /// <summary>
  /// Uniquely identifies a project role assignment to a particular user
  /// because it only contains the project identifier and role name information.
  /// </summary>
  public class ProjectRoleIdentifier : IComparable, IComparable<ProjectRoleIdentifier>
  {
    public ProjectRoleIdentifier()
    {
    }

    public ProjectRoleIdentifier(long projectId, string roleName)
    {
      this.projectId = projectId;
      this.roleName = roleName;
    }

    private long projectId;

    public long ProjectId
    {
      get { return this.projectId; }
      set { this.projectId = value; }
    }

    private string roleName;

    public string RoleName
    {
      get { return this.roleName; }
      set { this.roleName = value; }
    }

    // Summary:
    //     Serves as a hash function for a particular type. GetHashCode is suitable
    //     for use in hashing algorithms and data structures like a hash table.
    //
    // Returns:
    //     A hash code for the current System.Object.
    public override int GetHashCode()
    {
      // Hashes the id concatenated with the lower-cased role name so identifiers that Equals
      // treats as equal share a hash; (5, "Admin") and (5, "admin") both hash the string "5admin".
      return string.Format("{0}{1}", projectId.ToString(), roleName.ToLower()).GetHashCode();
    }

    public override bool Equals(object obj)
    {
      ProjectRoleIdentifier other = obj as ProjectRoleIdentifier;
      if (other == null)
      {
        return false;
      }

      // Ids must match, and role names are equal when both are null or when they match after
      // lower-casing.
      return this.projectId == other.projectId &&
        (this.roleName == null
          ? other.roleName == null
          : other.roleName != null && this.roleName.ToLower() == other.roleName.ToLower());
    }

    #region IComparable<ProjectRoleIdentifier> Members

    public int CompareTo(ProjectRoleIdentifier other)
    {
      int projectIdCompResult = this.projectId.CompareTo(other.projectId);

      if (projectIdCompResult != 0)
      {
        return projectIdCompResult;
      }

      // Identifiers with the same id are ordered by string.CompareTo on the role name.
      return this.roleName.CompareTo(other.roleName);
    }

    #endregion

    #region IComparable Members

    /// <summary>
    /// Non-generic path: any object that is not a ProjectRoleIdentifier, including null, throws
    /// InvalidOperationException; otherwise the call goes to the generic CompareTo.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
      if (!(obj is ProjectRoleIdentifier))
      {
        throw new InvalidOperationException(
          "This comparer can only compare objects of type ProjectRoleIdentifier.");
      }

      return this.CompareTo(obj as ProjectRoleIdentifier);
    }

    #endregion
  }
}
