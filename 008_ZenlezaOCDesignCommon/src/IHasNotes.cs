/*
 * Contract for an object with notes, a display text and its change event.
 */
using System;

namespace Zenleza.OC.Design.Common
{
    public interface IHasNotes
    {
        string Notes { get; set; }
        string Text { get; }
        event  EventHandler TextChanged;

    }
}
