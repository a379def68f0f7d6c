namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// Version strings from different providers are not comparable; use IsSameVersion instead of
    /// comparing GetVersion results.
    /// </summary>
    public interface IContentVersionProvider
    {
        /// <summary>
        /// Determines whether the 2 ids specified have the same version (the Revision property is ignored if both ids are of the same 
        /// provider.
        /// </summary>
        /// <param name="contentId0">The first content id</param>
        /// <param name="contentId1">The second content id</param>
        /// <returns>true if the version is the same, otherwise false.</returns>
        bool IsSameVersion(ContentId contentId0, ContentId contentId1);

        /// <summary>
        /// Gets the current version of the content object.
        /// </summary>
        /// <param name="contentId">The content whose version to get.</param>
        /// <returns>
        /// A string representing the version.
        /// The version is not guaranteed to be the same across different providers and should only be compared if the 
        /// providers are known to be from the same source (use IsVersion()). 
        /// </returns>
        string GetVersion(ContentId contentId);
    }
}
