using System;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
  /// <summary>
  /// Provides an implementation for ContentId object comparison. The comparer will 
  /// treat two ContentId objects as being equal when their IDs are equal.
  /// </summary>
  [Serializable]
  public class ContentIdComparer : IEqualityComparer<ContentId>
  {
    /// <summary>
    /// Returns true if the two objects are equal. Two objects are equal if theirs IDs
    /// are equal..
    /// </summary>
    /// <param name="x">First object.</param>
    /// <param name="y">Second object.</param>
    /// <returns>True if the objects are equal.</returns>
    public bool Equals(ContentId x, ContentId y)
    {
      if (x == null && y == null)
      {
        return true;
      }
      if (x == null || y == null)
      {
        return false;
      }
      // Names are compared ignoring case, unlike ContentId.Equals, so "Report" and "report" of one
      // type count as equal here.
      bool idsEqual = string.Equals(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
      return (idsEqual && x.TypeId.Equals(y.TypeId));
    }

    /// <summary>
    /// Returns the hash code of a ContentId instance.
    /// </summary>
    /// <param name="obj">The object to get the hash code of.</param>
    /// <returns>The hash value.</returns>
    /// <exception cref="ArgumentNullException">If the object is null.</exception>
    public int GetHashCode(ContentId obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
      // A null Name or TypeId makes this throw.
      return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name) ^ obj.TypeId.GetHashCode();
    }
  }
}
