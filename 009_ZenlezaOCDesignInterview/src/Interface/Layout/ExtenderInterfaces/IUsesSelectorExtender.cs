namespace Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces
{
    /// <summary>
    /// A node that can show its selector through a SelectorLayoutElement.
    /// </summary>
    public interface IUsesSelectorExtender : ILayoutable
    {
        ILayoutExtenderElement ExtenderLayoutElement { get; set; }
    }
}
