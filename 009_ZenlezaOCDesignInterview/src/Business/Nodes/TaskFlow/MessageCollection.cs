using System.Collections.ObjectModel;

namespace Zenleza.OC.Design.Interview.Business.Nodes.TaskFlow
{
    /// <summary>
    /// The validation messages of a node tree, in tree order.
    /// </summary>
    public class MessageCollection : Collection<Message>
    {
        public void Add(string text, INode node)
        {
            Add(new Message(text, node));
        }
    }
}
