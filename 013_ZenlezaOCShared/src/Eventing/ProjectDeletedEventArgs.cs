/*
 * Event data naming the user and the project involved; both can be set after construction.
 */
using System;
namespace Zenleza.OC.Shared.Eventing
{
    public class ProjectDeletedEventArgs : EventArgs
    {
        public IOCUser User { get; set; }
        public IProject Project { get; set; }
    }
}
