using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.Design.Interview.Interface
{
    /// <summary>
    /// An option of a radio button element; each option has its own layout elements.
    /// </summary>
    public interface IRadioButtonOption : IOption, ILayoutable
    {
    }
}
