namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// An annotation (drawing) input element.
    /// </summary>
    public interface IAnnotationElement : IInputElement
    {
        RequiredChoices Required { get; set; }

        string DefaultValue { get; set; }
    }
}
