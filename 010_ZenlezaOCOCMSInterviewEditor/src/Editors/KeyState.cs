/*
 * Flags enum whose single member marks the Ctrl key bit.
 */
namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
    using System;

    [Flags]
    internal enum KeyState
    {
        CtrlKey = 8
    }
}
