namespace Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces
{
    /// <summary>
    /// A node that can show its description through a DescriptionLayoutElement.
    /// </summary>
    public interface IUsesDescriptionExtender : ILayoutable
    {
        ILayoutExtenderElement ExtenderLayoutElement { get; set; }

        string DescriptionStyles { get; set; }
    }
}
