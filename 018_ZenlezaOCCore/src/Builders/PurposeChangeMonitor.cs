/*
 * Reports edits of a Purpose to the ChangeMonitor base: each PropertyChanged event registers the
 * property name, and ID maps onto the nullable NameId.
 */
namespace Zenleza.OC.Core.Builders
{
    internal class PurposeChangeMonitor : ChangeMonitor
    {
        private readonly Purpose _purpose;

        public PurposeChangeMonitor(Purpose purpose)
        {
            _purpose = purpose;
            _purpose.PropertyChanged += (sender, e) => RegisterChangedProperty(e.PropertyName);
        }

        public override object ID
        {
            get { return _purpose.NameId; }
            protected set { _purpose.NameId = (long?) value; }
        }
    }
}
