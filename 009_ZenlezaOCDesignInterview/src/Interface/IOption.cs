using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Interface
{
    /// <summary>
    /// An answer option of a choice element.
    /// </summary>
    public interface IOption : IElementOptionParent
    {
        PurposeCollection PurposesToAdd { get; }

        PurposeCollection PurposesToRemove { get; }

        PurposeCollection PurposesToReset { get; }
    }
}
