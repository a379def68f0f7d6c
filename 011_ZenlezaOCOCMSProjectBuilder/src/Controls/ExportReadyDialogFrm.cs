namespace Zenleza.OC.OCMS.ProjectBuilder.Controls
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Windows.Forms;
    using Zenleza.OC.Design.Interview.Business;
    using Zenleza.OC.Design.Interview.Business.Conversion;
    using Zenleza.OC.OCMS.ProjectBuilder.Properties;
    using Zenleza.OC.OCMS.Plugins.Commands;
    using WorkflowExporterFiletTypes = Zenleza.OC.Design.Interview.Business.Conversion.Exporter.WorkflowExporterFiletTypes;

    /// <summary>
    /// The export finish dialog.
    /// </summary>
    public partial class ExportReadyDialogFrm : Form
    {
        /// <summary>
        /// The file location.
        /// </summary>
        private string _filename;

        /// <summary>
        /// The file type.
        /// </summary>
        private WorkflowExporterFiletTypes _programExport;

        /// <summary>
        /// The excel file name.
        /// </summary>
        private const string excelExe = "Excel.exe";

        /// <summary>
        /// The project file name.
        /// </summary>
        private const string projectExe = "WinProj.exe";

        /// <summary>
        /// The excel name.
        /// </summary>
        private const string excelStr = "Microsoft Excel";

        /// <summary>
        /// The project name.
        /// </summary>
        private const string projectStr = "Micsoft Project";

        /// <summary>
        /// The display name of application(Excel or Project).
        /// </summary>
        private readonly string _exportPrgramTxt;

        /// <summary>
        /// The applicatoin name(Excel.exe or Project.exe).
        /// </summary>
        private readonly string _exportProgramExe;

        /// <summary>
        /// The constructor.
        /// </summary>
        public ExportReadyDialogFrm()
        {
            // This constructor leaves the file, the type and both program names unset.
            this.InitializeComponent();
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="filename">The file location.</param>
        /// <param name="programExport">The file type.</param>
        public ExportReadyDialogFrm(string filename, WorkflowExporterFiletTypes programExport)
        {
            this.InitializeComponent();
            this._filename = filename;
            this._programExport = programExport;

            // Any file type other than Excel or Project leaves the program name and executable
            // null.
            if (programExport == WorkflowExporterFiletTypes.Excel)
            {
                this._exportProgramExe = excelExe;
                this._exportPrgramTxt = excelStr;
            }
            else if (programExport == WorkflowExporterFiletTypes.Project)
            {
                this._exportProgramExe = projectExe;
                this._exportPrgramTxt = projectStr;
            }

            this.labelExplaination.Text = string.Format(Resources.ExportIsDone, this._exportPrgramTxt);

            this.SetLinkLabel(filename);
        }

        /// <summary>
        /// Set LinkLabelThe.
        /// </summary>
        /// <param name="filename">The file location.</param>
        public void SetLinkLabel(string filename)
        {
            // Only the text after the last backslash is shown, e.g. "C:\out\My plan.xlsx" shows
            // "My plan.xlsx". A name with no backslash is shown whole.
            string[] tempStringArray = filename.Split(new char[] { '\\' });
            this.linkLabelLocation.Text = this.SetStringWrap(100, tempStringArray[tempStringArray.Length - 1]);
        }

        /// <summary>
        /// Show this dialog at the multiple line status.
        /// </summary>
        /// <param name="lengthOfCharToSplit">The number of length for split.</param>
        /// <param name="stringInput">The input string.</param>
        /// <returns>Returns the changed string.</returns>
        private string SetStringWrap(int lengthOfCharToSplit, string stringInput)
        {
            // Words are split on single spaces, so each extra space yields an empty word that
            // counts 1.
            string[] inputStrings = stringInput.Split(new char[] { ' ' });

            StringBuilder buildString = new StringBuilder();
            int characterCounter = 0;
            foreach (string str in inputStrings)
            {
                // The break comes before a word once the count has reached the limit, so a line
                // can run past it. With a limit of 100, words of 60 and 50 characters stay on one
                // line (count 112), and the next word starts a new line. A single long word is
                // never split.
                if (characterCounter >= lengthOfCharToSplit)
                {
                    buildString.AppendLine();
                    characterCounter = 0;
                }

                buildString.Append(str);
                // Every word gets a trailing space, including the last one.
                buildString.Append(" ");

                characterCounter = characterCounter + (str.Length +1);
            }

            return buildString.ToString();
        }

        /// <summary>
        /// Open the excel file or project file by clicking the link.
        /// </summary>
        /// <param name="sender">The object.</param>
        /// <param name="e">The LinkLabelLinkClickedEventArgs.</param>
        private void linkLabelLocation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The full path is passed, not the shortened display text. Quoting keeps a path
                // with spaces as one argument.
                StartExternalProgramCommand command = new StartExternalProgramCommand(this._exportProgramExe, this.addQuoteToArguments(this._filename));
                command.Execute();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                MessageBox.Show(string.Format(Resources.NoExecutingApplicationInstall, this._exportPrgramTxt), this._exportPrgramTxt + " is not install.", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // After the launch or the message, the dialog closes.
            this.Close();
        }

        /// <summary>
        /// Insert a double quote at the front and at the back of the input.
        /// </summary>
        /// <param name="inputString">The input string.</param>
        /// <returns>Returns string.</returns>
        private string addQuoteToArguments(string inputString)
        {
            return "\"" + inputString + "\"";
        }
    }
}
