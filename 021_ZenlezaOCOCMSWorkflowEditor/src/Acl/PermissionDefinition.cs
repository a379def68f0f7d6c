using System;

namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	/// <summary>
	/// The Read, Write and Modify values of one role on one item, as shown in the ACL grid. Each
	/// change of a value raises its own event; a read-only definition refuses changes.
	/// </summary>
	public class PermissionDefinition
	{
		private PermissionValue _read;
		private PermissionValue _write;
		private PermissionValue _modify;
		private bool _readOnly;

		public event EventHandler ReadChanged;
		public event EventHandler WriteChanged;
		public event EventHandler ModifyChanged;

		public PermissionDefinition(PermissionValue read, PermissionValue write, PermissionValue modify)
		{
			_read = read;
			_write = write;
			_modify = modify;
		}

		/// <summary>
		/// Creates a definition whose values are all Undefined.
		/// </summary>
		public static PermissionDefinition CreateEmpty()
		{
			return new PermissionDefinition(PermissionValue.Undefined, PermissionValue.Undefined, PermissionValue.Undefined);
		}

		public PermissionValue Read
		{
			get { return _read; }
			set
			{
				if (SetValue(ref _read, value) && ReadChanged != null)
				{
					ReadChanged(this, EventArgs.Empty);
				}
			}
		}

		public PermissionValue Write
		{
			get { return _write; }
			set
			{
				if (SetValue(ref _write, value) && WriteChanged != null)
				{
					WriteChanged(this, EventArgs.Empty);
				}
			}
		}

		public PermissionValue Modify
		{
			get { return _modify; }
			set
			{
				if (SetValue(ref _modify, value) && ModifyChanged != null)
				{
					ModifyChanged(this, EventArgs.Empty);
				}
			}
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set { _readOnly = value; }
		}

		/// <summary>
		/// True when no value is Allow or Deny.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return _read == PermissionValue.Undefined && _write == PermissionValue.Undefined && _modify == PermissionValue.Undefined;
			}
		}

		private bool SetValue(ref PermissionValue field, PermissionValue value)
		{
			if (_readOnly)
			{
				throw new InvalidOperationException("The permission definition is read-only.");
			}
			if (field == value)
			{
				return false;
			}
			field = value;
			return true;
		}
	}
}
