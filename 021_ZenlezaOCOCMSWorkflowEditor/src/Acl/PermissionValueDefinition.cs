namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	/// <summary>
	/// One check box of the ACL grid: whether it is on, and whether it shows an inherited value,
	/// which cannot be changed.
	/// </summary>
	public class PermissionValueDefinition
	{
		private readonly bool _isOn;
		private readonly bool _readOnly;

		public PermissionValueDefinition(bool isOn, bool readOnly)
		{
			_isOn = isOn;
			_readOnly = readOnly;
		}

		public bool IsOn
		{
			get { return _isOn; }
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
		}
	}
}
