/*
 * Lazy depth-first flattening of trees, in pre-order, so each node comes before its descendants.
 * SelectRecursive starts from a sequence of roots and Flatten starts from one node.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zenleza.OC.Shared.Linq {
    public static class Extensions {
        public static IEnumerable<TSource> SelectRecursive<TSource>(this IEnumerable<TSource> source, System.Func<TSource, IEnumerable<TSource>> recursiveSelector) {
            foreach (var element in source) {
                yield return element;

                // Each level of recursion nests another iterator, so deeper trees keep more
                // enumerators alive at once.
                foreach (var subElement in recursiveSelector(element).SelectRecursive(recursiveSelector)) {
                    yield return subElement;
                }
            }
        }

        public static IEnumerable<T1> Flatten<T1>(this T1 baseNode, System.Func<T1, IEnumerable<T1>> edgeSelector) {
            yield return baseNode;

            // Children that are null or equal to default(T1) are skipped. A value-type child equal
            // to its default value is therefore never visited.
            foreach (var subGraph in edgeSelector(baseNode).Where(x1 => x1 != null && !x1.Equals(default(T1)))) {
                foreach (var node in subGraph.Flatten(edgeSelector)) {
                    yield return node;
                }
            }
        }
    }
}
