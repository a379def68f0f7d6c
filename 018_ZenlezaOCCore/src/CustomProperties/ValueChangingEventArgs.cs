/*
 * Carries a proposed value to handlers that may cancel the change; Cancel starts false.
 */
namespace Zenleza.OC.Core.CustomProperties
{
    public class ValueChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly string _value;
        public ValueChangingEventArgs(string value) : base(false)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
      }
    }
}
