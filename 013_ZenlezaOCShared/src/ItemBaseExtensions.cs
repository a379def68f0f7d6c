using System.Linq;

namespace Zenleza.OC.Shared {
    /// <summary>
    /// Contains extensions for getting things some object in a workflow structure. 
    /// </summary>
    public static class ItemBaseExtensions {
        /// <summary>
        /// Gets the item path.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public static string GetItemPath(this IItemBase item) {
            // Names come out leaf first and the fold reverses them: for A > B > C this yields
            // "A/B/C".
            return item.AncestorsAndSelf()
                .Select(i => i.Name)
                .Aggregate((a, s) => s + "/" + a);
        }
    }
}
