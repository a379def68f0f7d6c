/*
 * Change monitor for a User that records the name of each property change the user raises.
 */
namespace Zenleza.OC.Core
{
	internal class UserChangeMonitor : ChangeMonitor
	{
		private readonly User _user;

		public UserChangeMonitor(User user)
		{
			_user = user;
			_user.PropertyChanged += (sender, e) => RegisterChangedProperty(e.PropertyName);
		}

		public override object ID
		{
			get { return _user.NameId; }
			// The setter casts to long, so assigning null throws.
			protected set { _user.NameId = (long)value; }
		}
	}
}
