namespace Zenleza.OC.Shared.Util
{
    /// <summary>
    /// Why a parse step returned.
    /// </summary>
    internal enum ReturnReason
    {
        /// <summary>
        /// The step stopped at a bracket.
        /// </summary>
        Bracket = 0,
        /// <summary>
        /// The step stopped at the end of the input.
        /// </summary>
        End = 1
    }
}
