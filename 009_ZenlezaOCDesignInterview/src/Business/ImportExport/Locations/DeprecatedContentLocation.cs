namespace Zenleza.OC.Design.Interview.Business.ImportExport.Locations
{
    using System;

    /// <summary>
    /// This class identifies a question that is deprecated through it's server definition and
    /// thus it would be inappropriate to yield back a usable interface to the user because could 
    /// have unintentional consequences when the informaiton is saved back to the database.
    /// </summary>
    public class DeprecatedContentLocation : ContentLocation
    {
        /// <summary>
        /// The server name for a deprecated content location is not supported.
        /// </summary>
        /// <returns></returns>
        public override string GetServerName()
        {
            throw new NotSupportedException(@"The content type has been deprecated.");
        }

    }
}
