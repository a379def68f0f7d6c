/*
 * Event arguments with a settable Response flag that handlers can write and the raiser can read
 * back.
 */
using System;

namespace Zenleza.OC.Shared.Eventing {
    public class QueryEventArgs : EventArgs {
        public bool Response { get; set; }
    }
}
