/*
 * Interview event data carrying the interview bridge, which can be set after construction.
 */
using System;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Shared.Eventing
{
    public class InterviewEventArgs : EventArgs
    {
        public IInterviewBridge InterviewBridge { get; set; }
    }
}
