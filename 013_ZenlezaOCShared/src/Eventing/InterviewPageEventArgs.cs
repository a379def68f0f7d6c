/*
 * Interview event data that also carries a page number.
 */
namespace Zenleza.OC.Shared.Eventing
{
    public class InterviewPageEventArgs : InterviewEventArgs
    {
        public int PageNo { get; set; }
    }
}
