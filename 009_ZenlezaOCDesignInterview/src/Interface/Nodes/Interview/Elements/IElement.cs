using System;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// An element of a questionnaire page or group.
    /// </summary>
    public interface IElement : ILayoutable, IElementOptionParent
    {
        /// <summary>
        /// Height of the element; -1 when not set.
        /// </summary>
        int Height { get; set; }

        int TabOrder { get; set; }

        /// <summary>
        /// Expression that decides when the element is shown.
        /// </summary>
        string ShowOnlyWhen { get; set; }

        string Events_OnChange { get; set; }

        string Events_OnClick { get; set; }

        string Events_OnEnter { get; set; }

        string Events_OnKeyPress { get; set; }

        string Events_OnLeave { get; set; }

        string Events_OnValidate { get; set; }

        event EventHandler HeightChanged;

        string GetProjectVariableForSchemaGeneration();
    }
}
