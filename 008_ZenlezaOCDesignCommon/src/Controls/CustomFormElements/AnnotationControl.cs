using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls.CustomFormElements
{
    /// <summary>
    /// A note on a form: its text in a bordered, pale yellow box.
    /// </summary>
    public class AnnotationControl : Label
    {
        public AnnotationControl()
        {
            BackColor = Color.LightYellow;
            BorderStyle = BorderStyle.FixedSingle;
            Padding = new Padding(2);
        }
    }
}
