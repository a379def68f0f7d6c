namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// Settings of the form data generators: afterburner, receipt and sign data. A new instance
    /// holds the defaults of each part.
    /// </summary>
    public class FormdataGeneratorConfig
    {
        private AfterburnerConfig _afterburner = new AfterburnerConfig();
        private ReceiptConfig _receipt = new ReceiptConfig();
        private SignDataConfig _signData = new SignDataConfig();

        public AfterburnerConfig Afterburner
        {
            get { return _afterburner; }
            set { _afterburner = value; }
        }

        public ReceiptConfig Receipt
        {
            get { return _receipt; }
            set { _receipt = value; }
        }

        public SignDataConfig SignData
        {
            get { return _signData; }
            set { _signData = value; }
        }
    }
}
