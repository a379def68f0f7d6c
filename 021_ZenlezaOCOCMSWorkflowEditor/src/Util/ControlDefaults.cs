/*
 * Supplies the shared look for data grids. Each call returns a new DataGridTableStyle with
 * alternating light gray and white-smoke rows, black lines and text, silver headers, navy
 * selection and 15-pixel row headers.
 */
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
	internal class ControlDefaults
	{
		/// <summary>
		/// Private so the class is used only through its static method.
		/// </summary>
		private ControlDefaults()
		{
		}

        public static DataGridTableStyle GetDefaultDataGridTableStyle()
        {
            DataGridTableStyle res = new DataGridTableStyle();

            res.AlternatingBackColor = System.Drawing.Color.LightGray;
            res.BackColor = System.Drawing.Color.WhiteSmoke;
            res.ForeColor = System.Drawing.Color.Black;
            res.GridLineColor = System.Drawing.Color.Black;
            res.HeaderBackColor = System.Drawing.Color.Silver;
            res.HeaderForeColor = System.Drawing.Color.Black;
            res.LinkColor = System.Drawing.Color.Navy;
            res.SelectionBackColor = System.Drawing.Color.Navy;
            res.SelectionForeColor = System.Drawing.Color.White;
            res.ColumnHeadersVisible = true;
            res.RowHeadersVisible = true;
            res.RowHeaderWidth = 15;

            return res;
        }
	}
}
