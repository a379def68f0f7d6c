namespace Zenleza.OC.Shared
{
    using System;

    /// <summary>
    /// How a query filter compares its value.
    /// </summary>
    [Serializable]
    public enum QueryFilterMatchType
    {
        /// <summary>
        /// The numbers start at 1, so a default of 0 is not a valid match type.
        /// </summary>
        EqualTo = 1,
        GreaterThan = 2,
        GreaterThanOrEqualTo = 3,
        LessThan = 4,
        LessThanOrEqualTo = 5,
        BeginsWith = 6,
        EndsWith = 7,
        Contains = 8,
        /// <summary>
        /// Matches a null value; the compared value is not used.
        /// </summary>
        IsNull = 9
    }

    /// <summary>
    /// The outcome of a permission check.
    /// </summary>
    public enum SecurityResult
    {
        /// <summary>
        /// Allow is 0, so a SecurityResult left at its default reads as Allow.
        /// </summary>
        Allow = 0,
        Deny = 1,
        /// <summary>
        /// Neither allowed nor denied by this check, so another rule decides.
        /// </summary>
        Unresolved = 2,
        /// <summary>
        /// No entry matched, so the check is unresolved.
        /// </summary>
        NoMatch = Unresolved
    }

    /// <summary>
    /// How strictly data is kept in sync.
    /// </summary>
    public enum SynchronizationRules
    {
        /// <summary>
        /// No synchronisation is done.
        /// </summary>
        None = 0,
        Lax = 1,
        Strict = 2
    }

    /// <summary>
    /// The kind of user logged in.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// No user is logged in.
        /// </summary>
        None = 0,
        User = 1,
        /// <summary>
        /// A temporary user, not a stored one.
        /// </summary>
        TempUser = 2,
        /// <summary>
        /// A stored user, the same as User.
        /// </summary>
        Concrete = User,
        /// <summary>
        /// A user known by a Windows account.
        /// </summary>
        WindowsUser = 3,
        /// <summary>
        /// A client program acting without a user of its own.
        /// </summary>
        Client = 4
    }
}
