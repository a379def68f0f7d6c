/*
 * Exposes the references held on an object, both as a cached list and as a full list.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    public interface IReferencedObject
    {
        IList<IReference> ReferencesCache
        {
            get;
        }

        IList<IReference> GetAllReferences();
    }
}
