/*
 * Event data carrying one user, set at construction and read-only afterwards, for prefill event
 * handlers.
 */
using System;

namespace Zenleza.OC.Shared.Eventing
{
    public class PrefillEventArgs : EventArgs
    {
        private readonly IOCUser _user;

        public PrefillEventArgs(IOCUser user)
        {
            _user = user;
        }

        public IOCUser User
        {
            get { return _user; }
        }
    }
}
