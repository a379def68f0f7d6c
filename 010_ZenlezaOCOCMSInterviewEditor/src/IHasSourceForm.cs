/*
 * Exposes the Windows Forms form that an implementer reports as its source.
 */
namespace Zenleza.OC.OCMS.InterviewEditor
{
    using System.Windows.Forms;

    public interface IHasSourceForm
    {
        Form SourceForm { get; }
    }
}
