/*
 * Contract for a control that can name the form it came from.
 */
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common
{
    public interface IHasSourceForm
    {
        Form SourceForm { get; }
    }
}
