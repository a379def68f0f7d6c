
namespace Zenleza.OC.Design.Interview.Business.Nodes.TaskFlow
{
    /// <summary>
    /// One validation message of a node, as the task list shows it.
    /// </summary>
    public class Message
    {
        public Message(string text, INode node)
        {
            Text = text;
            Node = node;
        }

        public string Text { get; private set; }

        public INode Node { get; private set; }

        public override string ToString()
        {
            return Node == null ? Text : Node.Id + ": " + Text;
        }
    }
}
