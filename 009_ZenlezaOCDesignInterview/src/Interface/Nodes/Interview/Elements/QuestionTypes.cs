/*
 * Enums for where a question label sits and whether layout renders on mobile; LabelPosition is
 * serializable.
 */
using System;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    [Serializable]
    public enum LabelPosition
    {
        None = 0,
        Above = 1,
        Left = 2,
        Right = 3
    };

    public enum MobileLayoutRendering
    {
        DesktopAndMobile = 0,
        DesktopOnly = 1
    };
}
