/*
 * Copies a workflow item (phase, activity set, activity or action) and pastes a new copy under a
 * compatible parent. Copy records the item's purposes and the owning project's roles, writes the
 * item into a private XML document, and also puts that XML on the Windows clipboard as Unicode
 * text. Paste does not read the clipboard. It adds any recorded purposes and roles that the target
 * project lacks, rebuilds the item from the stored XML node, and renames it so its name and text
 * differ from its siblings'. All state lives in the one shared instance, so Copy must run before
 * Paste or CanPaste, and each Copy replaces the last.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using Zenleza.OC.Shared;
using Zenleza.OC.Core;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Design.Common;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
namespace Zenleza.OC.OCMS.WorkflowEditor
{
	internal sealed class ItemBaseClipBoardMapper : IClipBoardMapper
	{
		#region Singleton code
		
		public static readonly ItemBaseClipBoardMapper Instance = new ItemBaseClipBoardMapper();
		
		#endregion
        
		#region Fields
        
		/// <summary>
		/// Last copied item; HasData tests it, and its runtime type picks the loader Paste uses.
		/// </summary>
		private ItemBase _item;
		/// <summary>
		/// Document holding the written item under a "root" element; a new one is built on each
		/// supported Copy.
		/// </summary>
		private XmlDocument _clone;
		
		/// <summary>
		/// This node is part of _clone
		/// </summary>
		private XmlNode _itemNode;
		/// <summary>
		/// Purposes coming from the copy of ItemBase
		/// </summary>
		private Purpose[] _purposes;
		/// <summary>
		/// Roles coming from the copy of ItemBase
		/// </summary>
		private ProjectRole[] _roles;

		#endregion
        
		#region Constructor
		
		private ItemBaseClipBoardMapper(){}
		
		#endregion
		
		/// <summary>
		/// Writes the item into a fresh document and keeps the returned node for AddItemFromClone;
		/// an unsupported kind throws and leaves _clone and _itemNode unchanged.
		/// </summary>
		private void CloneItem(ItemBase item)
		{
			XmlProjectWriter writer = new XmlProjectWriter();
			
			if(item is Phase)
			{
				_clone = null;
				_clone = createEmptyClone();
				_itemNode = writer.SavePhase((Phase)item, (XmlNode)_clone.DocumentElement);
			}
			else if(item is ActivitySet)
			{
				_clone = null;
				_clone = createEmptyClone();
				_itemNode = writer.SaveActivitySet((ActivitySet)item, (XmlNode)_clone.DocumentElement);
			}
			else if(item is Activity)
			{
				_clone = null;
				_clone = createEmptyClone();
				_itemNode = writer.SaveActivity((Activity)item, (XmlNode)_clone.DocumentElement);
			}
			else if(item is Core.Action)
			{
				_clone = null;
				_clone = createEmptyClone();
				_itemNode = writer.SaveAction((Core.Action)item, (XmlNode)_clone.DocumentElement);
			}
			else
			{
				throw new NotSupportedException(ResourceFacade.Instance.GetMessage("err_msg_itembase_implementation_not_supported"));
			}
		}
		/// <summary>
		/// The parent must be the direct parent kind that CanPaste accepts: a project for a phase,
		/// a phase for an activity set, an activity set for an activity, an activity for an action.
		/// Missing purposes and roles are added to the project, found through Owner when the parent
		/// is an item, before the item is loaded.
		/// </summary>
		private ItemBase AddItemFromClone(object parent)
		{
			XmlProjectReader reader = new XmlProjectReader();

			
			if(parent is Project)
			{
				Project project = (Project)parent;
				addOriginalPurposes(project);
				addOriginalRoles(project);
			}
			else if(parent is ItemBase)
			{
				Project project = (Project)((ItemBase)parent).Owner;
				addOriginalPurposes(project);
				addOriginalRoles(project);
			}
			
			ItemBase newItem = null;	
			if(_item is Phase)
			{
				newItem = reader.LoadPhase((Project)parent, _itemNode);
			}
			else if(_item is ActivitySet)
			{
				newItem = reader.LoadActivitySet((Phase)parent, _itemNode);
			}
			else if(_item is Activity)
			{

				//big hack for loading the proxy
				IInterviewProxy proxy = ProxyList.Instance[(Project)_item.Owner, _item as Activity];				
				// The proxy registered for the source activity is passed through a byte array and
				// back, and the result is registered for the new activity.
				if(proxy!=null)
				{
					byte[] obj = InterviewProxyFactory.Instance.ToByteArray(proxy);
					proxy = InterviewProxyFactory.Instance.FromByteArray(obj);
				}
				
				newItem = reader.LoadActivity(parent as ActivitySet, _itemNode);
				// PlanningRef is restored only when the source had a proxy, so a pasted activity
				// without one keeps an empty PlanningRef.
				string oldPlanActName = newItem.PlanningRef;
				newItem.PlanningRef = string.Empty;
				if(proxy!=null)
				{
					ProxyList.Instance[(Project)((ItemBase)parent).Owner, newItem as Activity] = proxy;
					newItem.PlanningRef = oldPlanActName;
				}

			}
			else if(_item is Core.Action)
			{
				newItem = reader.LoadAction((Activity)parent, _itemNode);
			}
			else
			{
				throw new NotSupportedException(ResourceFacade.Instance.GetMessage("err_msg_itembase_implementation_not_supported"));
			}

			// Name is deduplicated before Text, each by a case-insensitive comparison against the
			// other children of the parent.
			string newName = GetNewUniqueName(newItem);
			if(newItem.Name != newName)
			{
                newItem.Name = newName;
			}
            
			newItem.Text = GetNewText(newItem);
			return newItem;
		}
		/// <summary>
		/// Keeps Text when no sibling matches it ignoring case. Otherwise it appends the localized
		/// "copy_name" format, filled first with an empty string and then with "1", "2" and so on,
		/// until no sibling text matches. For example, with siblings "Review" and "Review" plus the
		/// empty-key suffix, a pasted "Review" gets the suffix built from "1".
		/// </summary>
		private static string GetNewText(IItemBase newItem)
		{
			string newName = newItem.Text;
			IComparer myComparer = CaseInsensitiveComparer.Default;
			int i =0;
			Hashtable hash = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			foreach(ItemBase item in newItem.Parent.Children)
			{
				if(item != newItem)
				{
					if(myComparer.Compare(newName,item.Text)==0)
					{
						i++;
					}
					hash[item.Text] = item;
				}
			}
			if(i==0)
			{
				return newName;
			}
			else
			{
				string copyKeyWord;
				i=0;
				while(hash[newName] != null)
				{
					copyKeyWord = string.Empty;
					if(i>0)
					{
						copyKeyWord = i.ToString();
					}
					newName = newItem.Text + string.Format(ResourceFacade.Instance.GetString("copy_name"), copyKeyWord);
					i++;
				}
				
				return newName;
			}
		}
		/// <summary>
		/// Uses the same suffix scheme as GetNewText, applied to Name, but the loop checks each
		/// candidate through the collection's name indexer.
		/// </summary>
		private static string GetNewUniqueName(IItemBase newItem)
		{
			string newName = newItem.Name;
			IComparer myComparer = CaseInsensitiveComparer.Default;
			int i =0;
			NamedEntityCollection container = newItem.Parent.Children;
			foreach(ItemBase item in container)
			{
				if(item != newItem)
				{
					if(myComparer.Compare(newName,item.Name)==0)
					{
						i++;
					}
				}
			}
			if(i==0)
			{
				return newName;
			}
			else
			{
				string copyKeyWord;
				i=0;
				while(container[newName] != null)
				{
					copyKeyWord = string.Empty;
					if(i>0)
					{
						copyKeyWord = i.ToString();
					}
					newName = newItem.Name + string.Format(ResourceFacade.Instance.GetString("copy_name"), copyKeyWord);
					i++;
				}
				
				return newName;
			}
		}
		
		#region OldCode
		/// <summary>
		/// The writer appends to the lone "root" element of this document.
		/// </summary>
		private static XmlDocument createEmptyClone()
		{
			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.CreateElement("root");
			doc.AppendChild(root);
			return doc;
		}

		/// <summary>
		/// Records the purposes the item references. For an activity with a non-blank PlanningRef
		/// and a registered proxy, it also adds new Purpose objects named after the proxy's purpose
		/// names. If there is no owning project, the earlier record is kept.
		/// </summary>
		private void copyPurposes(IItemBase source)
		{
			Project parent = (Project)source.Owner;
			if(parent == null)
			{
				return;
			}
			ArrayList purposes = new ArrayList();
			foreach(PurposeRef pr in source.Purposes)
			{
				purposes.Add(pr.Purpose);
			}
			//copies the purposes bound to the planning activity.
			if(source is Activity && source.PlanningRef!=null && source.PlanningRef.Trim()!=string.Empty)
			{
				IInterviewProxy proxy = ProxyList.Instance[(Project)source.Owner, source as Activity];
				if(proxy!=null)				
				{
					foreach(string s in proxy.PurposeNames)
					{
						Purpose p = new Purpose();
						p.Name = s;
						p.Text = s;
						purposes.Add(p);					
					}
				}
			}
			
			if(purposes.Count > 0 )
			{				
				_purposes = (Purpose[])purposes.ToArray(typeof(Purpose));
			}
			else
			{
				_purposes = new Purpose[0];
			}
		}
		/// <summary>
		/// Adds each recorded purpose whose name is absent, ignoring case, through
		/// AddPurposeCommand; each added name is noted, so a name recorded twice is added once.
		/// </summary>
		private void addOriginalPurposes(Project parent)
		{
			if(parent == null)
			{
				return;
			}
			
			Hashtable hash = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			foreach(Purpose p in parent.ProjectPurposes)
			{
				hash.Add(p.Name, null);
			}
			
			foreach(Purpose p in _purposes)
			{
				if(!hash.ContainsKey(p.Name))
				{
					Purpose newPurpose = ProjectRepository.Instance.GetNewPurpose(parent);
					newPurpose.Name = p.Name;
					newPurpose.Text = p.Text;
					AddPurposeCommand command = new AddPurposeCommand(parent, newPurpose);
					command.Execute();
					hash[p.Name] = null;
				}
			}
		}
		
		/// <summary>
		/// Records every role of the owning project, not only the roles the item uses.
		/// </summary>
		private void copyRoles(IItemBase source)
		{
			Project parent = (Project)source.Owner;
			if(parent == null)
			{
				return;
			}
			ArrayList roles = new ArrayList();
			foreach(ProjectRole r in parent.Roles)
			{
				roles.Add(r);
			}
			
			if(roles.Count > 0 )
			{				
				_roles = (ProjectRole[])roles.ToArray(typeof(ProjectRole));
			}
			else
			{
				_roles = new ProjectRole[0];
			}
		}
		/// <summary>
		/// Role names are matched case-sensitively here, unlike purposes; each missing role is
		/// deep-copied by writing it to XML and loading it into the target project.
		/// </summary>
		private void addOriginalRoles(Project parent)
		{
			if(parent == null)
			{
				return;
			}
			
			Hashtable hash = new Hashtable();
			foreach(ProjectRole p in parent.Roles)
			{
				hash.Add(p.Name, null);
			}
			
			XmlProjectReader loader = new XmlProjectReader();
			XmlProjectWriter writer = new XmlProjectWriter();

			foreach(ProjectRole p in _roles)
			{
				if(!hash.ContainsKey(p.Name))
				{
					//deep copy
					XmlDocument doc = createEmptyClone();
					XmlNode projectRoleNode = writer.SaveRole(p,doc.DocumentElement);	
					loader.LoadProjectRole(parent, projectRoleNode);
				}
			}
		}

		#endregion
		
		#region Methods for IClipBoardMapper
		/// <summary>
		/// The records are taken before the item is written; copy=true keeps the XML text on the
		/// clipboard after the application exits.
		/// </summary>
		public void Copy(object obj)
		{
			_item = (ItemBase)obj;
			copyPurposes(_item);
			copyRoles(_item);
			CloneItem(_item);
			DataObject dObj = new DataObject(DataFormats.UnicodeText, _clone.OuterXml);
			Clipboard.SetDataObject(dObj,true);
		}

		public object Paste(object target)
		{
			if(!(target is ItemBase))
			{
				throw new NotSupportedException(
					string.Format(ResourceFacade.Instance.GetMessage("err_msg_cannot_paste_into_taget_itemBase"), target.GetType())
					);
			}
				
			return AddItemFromClone(target);
		}

		/// <summary>
		/// Returns true only when the target is the direct parent kind of the copied item; a target
		/// of the item's own type is refused.
		/// </summary>
		public bool CanPaste(object target)
		{
			Type t = target.GetType();
			if(t == _item.GetType())
			{
				return false;
			}
			if(t==typeof(Project))
			{
				return (_item is Phase);
			}
			if(t==typeof(Phase))
			{
				return (_item is ActivitySet);
			}
			
			if(t==typeof(ActivitySet))
			{
				return (_item is Activity);
			}
			if(t==typeof(Activity))
			{
				return (_item is Core.Action);
			}
			
			return false;
		}

		public bool HasData
		{

			get{ return !(_item == null);}
		}
		#endregion
	}
}
