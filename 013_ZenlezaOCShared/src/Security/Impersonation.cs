using System;
using System.Security.Principal;

namespace Zenleza.OC.Shared.Security {

    /// <summary>
    /// Provides a simple helper to impersonate
    /// </summary>
    public static class Impersonation {

        /// <summary>
        /// Creates the impersonation function
        /// </summary>
        /// <typeparam name="TResult">Specifies the type of the result of the function</typeparam>
        /// <param name="function">The function to execute in an impersonated way.</param>
        /// <param name="identity">The identity to impersonate as</param>
        /// <returns>The function</returns>
        public static Func<TResult> ImpersonatedBy<TResult>(this Func<TResult> function, IIdentity identity) {

            // The check runs when the wrapper is built, not when it runs, so a bad identity fails
            // early.
            if (identity == null) {
                throw new ArgumentNullException("identity");
            }

            // Only Windows tokens can be impersonated; any other IIdentity is rejected.
            var windowsId = identity as WindowsIdentity;
            if (windowsId == null) {
                throw new ArgumentException("Cannot impersonate when the identity "
                                            + "is not a WindowsIdentity.");
            }

            return
                    () => {
                        // Dispose on the using block reverts impersonation even when the function
                        // throws. The explicit Undo covers only the normal path, and the later
                        // Dispose repeats the revert.
                        using (var impersonationCtx = windowsId.Impersonate()) {
                            var result = function();

                            impersonationCtx.Undo();
                            return result;
                        }
                    };
        }

        /// <summary>
        /// Creates the impersonation function
        /// </summary>
        /// <param name="action">The function to execute in an impersonated way.</param>
        /// <param name="identity">The identity to impersonate as</param>
        /// <returns>The function</returns>
        public static Action ImpersonatedBy(this Action action, IIdentity identity) {
            if (identity == null) {
                throw new ArgumentNullException("identity");
            }

            var windowsId = identity as WindowsIdentity;
            if (windowsId == null) {
                throw new ArgumentException("Cannot impersonate when the identity "
                                            + "is not a WindowsIdentity.");
            }

            return
                    () => {
                        // Same pattern as above: the using block restores the caller's identity if
                        // the action throws.
                        using (var context = windowsId.Impersonate()) {
                            action();

                            context.Undo();
                        }
                    };
        }

        /// <summary>
        /// Creates the impersonation function
        /// </summary>
        /// <param name="action">The function to execute in an impersonated way.</param>
        /// <param name="identity">The identity to impersonate as</param>
        /// <returns>An impersonable function.</returns>
        public static Action<T> ImpersonatedBy<T>(this Action<T> action, IIdentity identity) {
            if (identity == null) {
                throw new ArgumentNullException("identity");
            }

            var windowsId = identity as WindowsIdentity;
            if (windowsId == null) {
                throw new ArgumentException("Cannot impersonate when the identity "
                                            + "is not a WindowsIdentity.");
            }

            return
                    x => {
                         // The wrapper captures the identity, so each call impersonates afresh for
                         // that single invocation.
                         using (var context = windowsId.Impersonate()) {
                             action(x);

                             context.Undo();
                         }
                     };
        }
    }
}
