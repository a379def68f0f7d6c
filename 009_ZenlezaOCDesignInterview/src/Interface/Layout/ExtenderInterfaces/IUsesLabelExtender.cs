namespace Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces
{
    /// <summary>
    /// A node that can show its label through a LabelLayoutElement.
    /// </summary>
    public interface IUsesLabelExtender : ILayoutable
    {
        ILayoutExtenderElement ExtenderLayoutElement { get; set; }

        string LabelStyles { get; set; }
    }
}
