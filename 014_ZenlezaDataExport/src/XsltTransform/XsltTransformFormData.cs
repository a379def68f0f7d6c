namespace Zenleza.DataExport.XsltTransform
{
    /// <summary>
    /// Form data of XSLT transform exports: the documents, heading and file name of
    /// <see cref="FormData"/>; derived form data types add their own settings.
    /// </summary>
    public class XsltTransformFormData : FormData
    {
    }
}
