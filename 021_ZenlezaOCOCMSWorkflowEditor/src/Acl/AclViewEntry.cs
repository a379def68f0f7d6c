/*
 * Wraps one role's own permission set on an item for an ACL editor and pairs it with an inherited
 * set that is read-only and only shown. The Allow and Deny properties for Read, Write and Modify
 * merge both sets into PermissionValueDefinition values, and their setters write only to the own
 * set. Each Read, Write or Modify change event from the own set becomes a ChangeAclCmd or
 * RemoveAclEntryCmd, which is passed to listeners through Changed. After DisableCommands, the same
 * events still raise Changed, but with a null command.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Shared;
		
namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	public class AclViewEntry
	{
		/// <summary>
		/// Uses an empty inherited set, so every getter falls back to the own permission values.
		/// </summary>
		public AclViewEntry(PermissionDefinition permission, Zenleza.OC.Core.ItemBase owner,IProjectRole role)
			:this(permission, owner,role, PermissionDefinition.CreateEmpty())
		{
		}

		/// <summary>
		/// A null permission, owner or role throws ArgumentNullException, but a null
		/// inheritedPermission is replaced by an empty set.
		/// </summary>
		public AclViewEntry(PermissionDefinition permission, Zenleza.OC.Core.ItemBase owner,IProjectRole role, PermissionDefinition inheritedPermission)
		{
			if(permission == null)
				throw new ArgumentNullException("permission");
			if(owner == null)
				throw new ArgumentNullException("owner");
			if(role == null)
				throw new ArgumentNullException("role");

			this.permission = permission;
			if(inheritedPermission == null)
			{
				this.inheritedPermission = PermissionDefinition.CreateEmpty();
			}
			else
			{
				this.inheritedPermission = inheritedPermission;
			}
			this.owner = owner;
			this.role = role;
			// Only the own set is observed; the inherited set is never subscribed to, so it cannot
			// trigger commands.
			this.permission.ModifyChanged+=new EventHandler(permission_ModifyChanged);
			this.permission.ReadChanged+=new EventHandler(permission_ReadChanged);
			this.permission.WriteChanged+=new EventHandler(permission_WriteChanged);
			// The reference is kept, not copied, so a caller-supplied inherited set is itself
			// switched to read-only here.
			this.inheritedPermission.ReadOnly=true;  
		}

		public event AclViewEntryChangedEventhandler Changed;

		/// <summary>
		/// Skips raising when there are no subscribers; subclasses can override it to intercept
		/// every change.
		/// </summary>
		protected virtual void OnChanged(AclViewEntryChangedEventArgs args)
		{
			if(Changed!=null)
				Changed(this,args);
		}

		/// <summary>
		/// The <see cref="PermissionDefinition" /> handled in this class.
		/// </summary>
		/// <value>A reference to the wrapped <see cref="PermissionDefinition" /> instance.</value>
		public PermissionDefinition Permission
		{
			get { return permission; }
		}

		public PermissionDefinition InheritedPermission
		{
			get { return inheritedPermission; }
		}

		public Zenleza.OC.Core.ItemBase Owner
		{
			get { return owner; }
		}

		public IProjectRole Role
		{
			get { return role; }
		}

		
		/// <summary>
		/// A defined inherited value wins outright: if the inherited Read is Deny and the own Read
		/// is Allow, this returns IsOn false, inherited true. Only an Undefined inherited Read
		/// falls through to the own value.
		/// </summary>
		public PermissionValueDefinition AllowRead
		{
			get
			{
				PermissionValueDefinition retVal;
				bool isInherited;

				if(InheritedPermission.Read!=PermissionValue.Undefined)
				{
					isInherited = true;
					retVal = new PermissionValueDefinition(
						InheritedPermission.Read==PermissionValue.Allow,
						isInherited);
				}
				else
				{
					isInherited = false;
					retVal = new PermissionValueDefinition(
						Permission.Read==PermissionValue.Allow,
						isInherited);
				}
				return retVal;
			}
			set
			{
				// A value flagged ReadOnly is dropped without touching the permission. Switching
				// off writes Undefined, not Deny, so clearing Allow removes the entry rather than
				// denying.
				if(value.ReadOnly)
				{
					return;
				}

				if(value.IsOn)
				{
					Permission.Read=PermissionValue.Allow;
				}
				else
				{
					Permission.Read=PermissionValue.Undefined;
				}
				
			}
		}

		/// <summary>
		/// Unlike Allow, Deny is on if either set denies. With inherited Allow and own Deny, this
		/// gives IsOn true and inherited false. With inherited Deny, it gives IsOn true and
		/// inherited true, whatever the own value is.
		/// </summary>
		public PermissionValueDefinition DenyRead
		{
			get
			{
				PermissionValueDefinition retVal;
				bool isInherited;

				if(InheritedPermission.Read!=PermissionValue.Undefined)
				{
					isInherited = InheritedPermission.Read==PermissionValue.Deny;
					
					retVal = new PermissionValueDefinition(
						isInherited || Permission.Read==PermissionValue.Deny,
						isInherited);
				}
				else
				{
					isInherited = false;
					retVal = new PermissionValueDefinition(
						Permission.Read==PermissionValue.Deny,
						isInherited);
				}
				return retVal;
			}
			set
			{
				if(value.ReadOnly)
				{
					return;
				}

				// Read holds a single value, so switching Deny on replaces any own Allow, and
				// switching it off clears the entry entirely.
				if(value.IsOn)
				{
					Permission.Read=PermissionValue.Deny;
				}
				else
				{
					Permission.Read=PermissionValue.Undefined;
				}
				
			}
		}

		/// <summary>
		/// Same precedence as AllowRead, applied to Write.
		/// </summary>
		public PermissionValueDefinition AllowWrite
		{
			get
			{
				PermissionValueDefinition retVal;
				bool isInherited;

				if(InheritedPermission.Write!=PermissionValue.Undefined)
				{
					isInherited = true;
					retVal = new PermissionValueDefinition(
						InheritedPermission.Write==PermissionValue.Allow,
						isInherited);
				}
				else
				{
					isInherited = false;
					retVal = new PermissionValueDefinition(
						Permission.Write==PermissionValue.Allow,
						isInherited);
				}
				return retVal;
			}
			set
			{
				if(value.ReadOnly)
				{
					return;
				}

				if(value.IsOn)
				{
					Permission.Write=PermissionValue.Allow;
				}
				else
				{
					Permission.Write=PermissionValue.Undefined;
				}

			}
		}
		
		/// <summary>
		/// Same merge as DenyRead, applied to Write: either denial turns it on, and only an
		/// inherited Deny counts as inherited.
		/// </summary>
		public PermissionValueDefinition DenyWrite
		{
			get
			{
				PermissionValueDefinition retVal;
				bool isInherited;

				if(InheritedPermission.Write!=PermissionValue.Undefined)
				{
					isInherited = InheritedPermission.Write==PermissionValue.Deny;
					
					retVal = new PermissionValueDefinition(
						isInherited || Permission.Write==PermissionValue.Deny,
						isInherited);
				}
				else
				{
					isInherited = false;
					retVal = new PermissionValueDefinition(
						Permission.Write==PermissionValue.Deny,
						isInherited);
				}
				return retVal;
			}
			set
			{
				if(value.ReadOnly)
				{
					return;
				}

				// Switching on overwrites an own Allow on Write; switching off leaves Write
				// Undefined.
				if(value.IsOn)
				{
					Permission.Write=PermissionValue.Deny;
				}
				else
				{
					Permission.Write=PermissionValue.Undefined;
				}

			}
		}
		
		
		/// <summary>
		/// Same precedence as AllowRead, applied to Modify.
		/// </summary>
		public PermissionValueDefinition AllowModify
		{
			get
			{
				PermissionValueDefinition retVal;
				bool isInherited;

				if(InheritedPermission.Modify!=PermissionValue.Undefined)
				{
					isInherited = true;
					retVal = new PermissionValueDefinition(
						InheritedPermission.Modify==PermissionValue.Allow,
						isInherited);
				}
				else
				{
					isInherited = false;
					retVal = new PermissionValueDefinition(
						Permission.Modify==PermissionValue.Allow,
						isInherited);
				}
				return retVal;
			}
			set
			{
				if(value.ReadOnly)
				{
					return;
				}

				if(value.IsOn)
				{
					Permission.Modify=PermissionValue.Allow;
				}
				else
				{
					Permission.Modify=PermissionValue.Undefined;
				}
			}
		}

		
		/// <summary>
		/// Same merge as DenyRead, applied to Modify.
		/// </summary>
		public PermissionValueDefinition DenyModify
		{
			get
			{
				PermissionValueDefinition retVal;
				bool isInherited;

				if(InheritedPermission.Modify!=PermissionValue.Undefined)
				{
					isInherited = InheritedPermission.Modify==PermissionValue.Deny;
					
					retVal = new PermissionValueDefinition(
						isInherited || Permission.Modify==PermissionValue.Deny,
						isInherited);
				}
				else
				{
					isInherited = false;
					retVal = new PermissionValueDefinition(
						Permission.Modify==PermissionValue.Deny,
						isInherited);
				}
				return retVal;
			}
			set
			{
				if(value.ReadOnly)
				{
					return;
				}

				if(value.IsOn)
				{
					Permission.Modify=PermissionValue.Deny;
				}
				else
				{
					Permission.Modify=PermissionValue.Undefined;
				}
				

			}
		}

		public string RoleName
		{
			get
			{
				// The role must also implement INamedEntity, otherwise this cast throws
				// InvalidCastException.
				return ((Zenleza.OC.Shared.INamedEntity)this.role).Name;
			}
		}

		public AclView View
		{
			// Only stored here; nothing in this class reads it.
			get { return view; }
			set { view = value; }
		}

		#region private methods

		/// <summary>
		/// A factory method to create an ACL modification command from a
		/// permission's 'Modify' property.
		/// </summary>
		private ICommand GetModifyChangeCommand()
		{
			// Returning null here still lets the caller raise Changed, so listeners must accept a
			// command-less event.
			if (disableCommands)
			{
				return null;
			}
			ICommand cmd;
			// Undefined means the entry is gone, so a removal command is built. Otherwise Allow
			// maps to AccessType.Allow and any other value to AccessType.Deny. Both commands
			// receive the permission and this entry.
			if(permission.Modify==PermissionValue.Undefined)
			{
				cmd=new RemoveAclEntryCmd(owner,role,PermissionType.Modify,permission,this);
			}
			else
			{
				cmd=new ChangeAclCmd(owner,role,PermissionType.Modify,
					permission.Modify==PermissionValue.Allow?AccessType.Allow:AccessType.Deny,permission,this);
			}
			return cmd;			
		}

		/// <summary>
		/// A factory method to create an ACL modification command from a
		/// permission's 'Read' property.
		/// </summary>
		private ICommand GetReadChangeCommand()
		{
			// Same pattern as the Modify factory: null when disabled, removal for Undefined,
			// otherwise a change to Allow or Deny.
			if (disableCommands)
			{
				return null;
			}
			ICommand cmd;
			if(permission.Read==PermissionValue.Undefined)
			{
				cmd=new RemoveAclEntryCmd(owner,role,PermissionType.Read,permission,this);
			}
			else
			{
				cmd=new ChangeAclCmd(owner,role,PermissionType.Read,
					permission.Read==PermissionValue.Allow?AccessType.Allow:AccessType.Deny,permission,this);
			}
			return cmd;			
		}

		/// <summary>
		/// A factory method to create an ACL modification command from a
		/// permission's 'Write' property.
		/// </summary>
		private ICommand GetWriteChangeCommand()
		{
			// Same pattern for Write; the command reflects the permission's state after the change
			// event fired.
			if (disableCommands)
			{
				return null;
			}
			ICommand cmd;
			if(permission.Write==PermissionValue.Undefined)
			{
				cmd=new RemoveAclEntryCmd(owner,role,PermissionType.Write,permission,this);
			}
			else
			{
				cmd=new ChangeAclCmd(owner,role,PermissionType.Write,
					permission.Write==PermissionValue.Allow?AccessType.Allow:AccessType.Deny,permission,this);
			}
			return cmd;			
		}
		#endregion

		#region ToString overrides

		public override string ToString()
		{
			// Shows only the own set's values, not the inherited ones, and uses the same
			// INamedEntity cast as RoleName.
			return string.Format("Role '{0}'; Rights on item '{1}' = Read: {2}; Write: {3}; Modify: {4}",
				((Zenleza.OC.Shared.INamedEntity)this.role).Name,this.owner.Name,permission.Read,permission.Write,permission.Modify);
		}

		#endregion

		#region command disable/enable switching

		/// <summary>
		/// Disables commands creation in the <see cref="AclViewEntry" />
		/// </summary>
		/// <remarks>By disabling the command creation, permission changes raise the
		/// <see cref="Changed" /> event without a command.
		/// </remarks>
		public void DisableCommands()
		{
			// The three command factories read this flag at the moment each change event arrives,
			// not when the entry is constructed.
			this.disableCommands = true;
		}

		/// <summary>
		/// Enables commands creation in the <see cref="AclViewEntry" />
		/// </summary>
		public void EnableCommands()
		{
			this.disableCommands = false;
		}
		#endregion

		#region event handlers

		private void permission_ModifyChanged(object sender, EventArgs e)
		{
			// The command is built from the permission's current state and is null while commands
			// are disabled; Changed is raised in both cases.
			ICommand cmd = GetModifyChangeCommand();
			OnChanged(new AclViewEntryChangedEventArgs(cmd));
		}

		private void permission_ReadChanged(object sender, EventArgs e)
		{
			// Same as the Modify handler, but for Read.
			ICommand cmd = GetReadChangeCommand();
			OnChanged(new AclViewEntryChangedEventArgs(cmd));
		}

		private void permission_WriteChanged(object sender, EventArgs e)
		{
			// Same as the Modify handler, but for Write.
			ICommand cmd = GetWriteChangeCommand();
			OnChanged(new AclViewEntryChangedEventArgs(cmd));
		}

		#endregion


		private PermissionDefinition permission;
		private PermissionDefinition inheritedPermission; //only for display - not saved!
		private Zenleza.OC.Core.ItemBase owner;
		private IProjectRole role;
		/// <summary>
		/// Commands are created by default until DisableCommands is called.
		/// </summary>
		private bool disableCommands=false;
		private AclView view;
	}
}
