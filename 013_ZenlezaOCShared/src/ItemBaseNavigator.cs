using System.Collections.Generic;
using System.Linq;

namespace Zenleza.OC.Shared {
    /// <summary>
    /// Hierarchical navigation of item base items.
    /// </summary>
    public static class ItemBaseNavigator {
        /// <summary>
        /// Gets a sequence of ancestors and self.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public static IEnumerable<IItemBase> AncestorsAndSelf(this IItemBase item) {
            // Lazy walk that ends only at a null Parent; a null item yields an empty sequence.
            var currentItem = item;
            while (currentItem != null) {
                yield return currentItem;
                currentItem = currentItem.Parent;
            }
        }

        /// <summary>
        /// Gets the item's ancestors.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public static IEnumerable<IItemBase> Ancestors(this IItemBase item) {
            // As an iterator, a null item throws only once enumeration starts, not at the call.
            var currentItem = item.Parent;
            while (currentItem != null) {
                yield return currentItem;
                currentItem = currentItem.Parent;
            }
        }

        /// <summary>
        /// Gets the item's subtree. The subtree is enumerated such that the closer an item is to the root of the subtree, the earlier it will be enumerated.
        /// </summary>
        /// <param name="item">Item to extract the sub tree from.</param>
        /// <returns></returns>
        public static IEnumerable<IItemBase> Subtree(this IItemBase item) {
            // Breadth first: with root R, children A and B, and C under A, the order is R, A, B,
            // C.
            var queue = new Queue<IItemBase>();
            yield return item;

            // Assumes a tree; with no visited set, an item reachable by two paths is yielded
            // twice.
            foreach (IItemBase i in item.Children)
                queue.Enqueue(i);

            //Based on breadth first search.
            while (queue.Count > 0) {
                IItemBase child = queue.Dequeue();
                foreach (IItemBase i in child.Children)
                    queue.Enqueue(i);

                yield return child;
            }
        }

        /// <summary>
        /// Gets the item by its activity ID.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="id">The activity ID.</param>
        /// <returns></returns>
        public static IItemBase GetItemById(this IItemBase item, long id) {
            // The shallowest match wins because Subtree is breadth first; null when no item has
            // the id.
            return Subtree(item)
                .Where(itemBase => itemBase.ActivityId == id)
                .Cast<IItemBase>()
                .FirstOrDefault();
        }

        /// <summary>
        /// Determines if an item has a planning (e.g. interview) or not.
        /// </summary>
        /// <param name="item">item to check.</param>
        /// <returns>
        /// 	<c>true</c> if the item has an interview(planning); otherwise, <c>false</c>.
        /// </returns>
        public static bool HasInterview(this IItemBase item) {
            // A null or empty PlanningRef both mean no interview.
            return !string.IsNullOrEmpty(item.PlanningRef);
        }

        /// <summary>
        /// Determines if an item has a planning (e.g. interview) and that the planning/interview has not been completed.
        /// </summary>
        /// <param name="item">item to check.</param>
        /// <returns>
        /// 	<c>true</c> if the item has an unfinished planning/interview; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasUnfinishedInterview(this IItemBase item) {
            // IsPlanningComplete is consulted only when an interview exists.
            if (!HasInterview(item))
                return false;
            if (!item.IsPlanningComplete)
                return true;

            return false;
        }

        /// <summary>
        /// Determines whether an item has inherited a script or has any of its own scripts.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if the specified item has scripts; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasInheriteableScripts(this IItemBase item) {
            // Only scripts with PropagateToChildren count, on the item or any ancestor; its own
            // non-propagating scripts are ignored here.
            foreach (ScriptReference script in item.Scripts) {
                if (script.PropagateToChildren) {
                    return true;
                }
            }

            var parent = item.Parent;
            if (parent != null) {
                return HasInheriteableScripts(parent);
            }
            return false;
        }

        /// <summary>
        /// Determines whether an item has scripts.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if the specified item has a script or if it has an inheritable script.; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasScript(this IItemBase item) {
            // Any own script counts, propagating or not, plus propagating ones inherited from
            // ancestors.
            return item.Scripts.Count > 0 || HasInheriteableScripts(item);
        }

        /// <summary>
        /// Determines whether [the specified item] is closed.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if the item is closed; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsClosed(this IItemBase item) {
            // Only StClosed counts; every other status, StNotCreated included, is not closed.
            return item.Status == ItemBaseStatus.StClosed;
        }

        /// <summary>
        /// Determines whether the item is a script placeholder.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if the item is a script placeholder item (and has no child items); otherwise, <c>false</c>.
        /// </returns>
        public static bool IsScriptPlaceholderItem(this IItemBase item) {
            // An item with a PlanningRef is never a placeholder, whatever scripts it has.
            return !HasInterview(item) && HasScript(item);
        }

        /// <summary>
        /// Determines whether the item has unfinished predecessors.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if the item has unfinished predecessors; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasUnfinishedPredecessors(this IItemBase item) {
            var predecessors = item.Predecessors;
            // One cache per call, shared across all predecessors so IsEffectivelyActiveCached can
            // reuse results.
            var cache = new Dictionary<IItemBase, bool>();
            foreach (IPredecessorRef pr in predecessors) {
                IItemBase predecessor = pr.Predecessor;
                bool wrkActive = predecessor.IsEffectivelyActiveCached(cache);
                bool wrkComplete = IsClosed(predecessor);
                // A predecessor blocks only when wrkActive is true and it is not closed; otherwise
                // it is passed over.
                if (wrkActive && !wrkComplete)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This algorithm checks the predecessors of predecessor item
        /// recursively to see if predecessor has this item (or any item has this item) in its subtree.
        /// </summary>
        /// <param name="successor">The item in question.</param>
        /// <param name="predecessor">The predecessor in question.</param>
        /// <returns></returns>
        public static bool WillCreateCyclicDependencyIfAddingPredecessor(this IItemBase successor, IItemBase predecessor) {
            // Depth-first search of the predecessor's own predecessors for successor. Example: C
            // needs B and B needs A, so adding C as A's predecessor finds A under C and returns
            // true.
            foreach (IPredecessorRef pr in predecessor.Predecessors) {
                if (pr.Predecessor == successor)
                    return true;
                // Assumes the existing graph is acyclic; there is no visited set, so shared
                // predecessors are searched again.
                if (successor.WillCreateCyclicDependencyIfAddingPredecessor(pr.Predecessor))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the auto close setting of the item, falling back to its ancestors when the item has none.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public static bool GetEffectiveAutoCloseIfPossible(this IItemBase item) {
            // The nearest explicit value wins, so an explicit false stops inheritance; false if no
            // ancestor sets one.
            bool? autoCloseIfPossible = item.AutoCloseIfPossible;
            if (autoCloseIfPossible.HasValue)
                return item.AutoCloseIfPossible.Value;

            var wrkParent = item.Parent;
            return wrkParent != null && wrkParent.GetEffectiveAutoCloseIfPossible();
        }

        /// <summary>
        /// Evaluates the purpose rule.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="purposeRule">The purpose rule.</param>
        /// <returns></returns>
        public static bool EvaluatePurposeRule(this IItemBase item, string purposeRule) {
            // A new parser is built per call and parses against item.Owner, not the item itself.
            var parser = new Zenleza.OC.Shared.Util.PurposeRuleParser(item.Owner);
            return parser.Parse(purposeRule);
        }

        /// <summary>
        /// Gets the progression status of this workflow item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetProgression(this IItemBase item) {
            // StInterview reports as "Dialog"; StNotCreated and unknown codes give an empty
            // string.
            switch (item.Status) {
                case ItemBaseStatus.StNotStarted:
                    return "NotStarted";
                case ItemBaseStatus.StInterview:
                    return "Dialog";
                case ItemBaseStatus.StStarted:
                    return "Started";
                case ItemBaseStatus.StClosed:
                    return "Closed";

                default:
                    return "";
            }
        }
    }
}
