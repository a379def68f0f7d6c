using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Interface
{
    /// <summary>
    /// What elements and options share: styles, attributes and the id used in scripts.
    /// </summary>
    public interface IElementOptionParent : INode
    {
        string Styles { get; set; }

        string StylesImplementation { get; set; }

        string LabelStyles { get; set; }

        string DescriptionStyles { get; set; }

        AttributeCollection Attributes { get; }

        /// <summary>
        /// The expression that reads the value of the node in a script.
        /// </summary>
        string GetScriptId();
    }
}
