/*
 * Interview event data that also carries the answers as one string.
 */
namespace Zenleza.OC.Shared.Eventing
{
    public class InterviewAnswerEventArgs : InterviewEventArgs
    {
        public string Answers { get; set; }
    }
}
