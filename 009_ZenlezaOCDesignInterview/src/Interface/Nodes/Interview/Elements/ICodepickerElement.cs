using System;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A code picker that fills mapped elements from a picked value.
    /// </summary>
    public interface ICodepickerElement : IElement
    {
        string ApplicationName { get; set; }

        string CustomUrl { get; set; }

        int Width { get; set; }

        ModeChoices Mode { get; set; }

        IElement PositionElement { get; set; }

        string Icon { get; set; }

        /// <summary>
        /// Which element receives which field of the picked value.
        /// </summary>
        MapCollection Mapping { get; }

        event EventHandler ModeChanged;
    }
}
