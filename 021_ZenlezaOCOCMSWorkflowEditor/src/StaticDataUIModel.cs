/*
 * Exposes an item's static data dictionary to the editor UI as an ordered list of editable
 * key/value objects. Each StaticDataItem writes renames and value edits straight into the item's
 * StaticData and reports them to its model, which raises ItemsChanged. Adding and removing go
 * through command objects, which run on the command stack when one is present. InternalAdd and
 * InternalRemove change the list and the dictionary together. One model per item is cached in a
 * static table until RemoveModel, and changes made between BeginUpdate and EndUpdate are folded
 * into one ItemsChanged.
 */
using Zenleza.OC.OCMS.WorkflowEditor.Editors;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Design.Common.LegacyFramework;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    public class StaticDataItem 
    {
	    private string key;
	    /// <summary>
	    /// Cached copy of the dictionary value for key; the Value setter keeps the two in step.
	    /// </summary>
	    private string value;

	    private Zenleza.OC.Core.ItemBase itemBase;
	    private StaticDataUIModel model;
	
	    public StaticDataItem(string key, string value, Zenleza.OC.Core.ItemBase itemBase, StaticDataUIModel model)
	    {
		    this.key		= key;
		    this.value		= value;
		    this.itemBase	= itemBase;
		    this.model		= model;
	    }

	    internal event EventHandler Changed;
	
	    /// <summary>
	    /// Notifies the owning model first, so ItemsChanged fires before this item's own Changed
	    /// event.
	    /// </summary>
	    protected void OnChanged()
	    {
		    if (model != null)
			    model.ItemChanged(this);

            if (Changed != null)
                Changed(this, EventArgs.Empty);
	    }
	
	    public string Key {
		    // Renaming rereads the value under the old key and then re-adds it under the new key.
		    // A new key that already exists is rejected before anything is removed.
		    set {
			    if (value == key)
				    return;
			    if (itemBase.StaticData.ContainsKey( value ))
				    throw new ArgumentException(string.Format("The key {0} is already defined. Unable to rename static data item.", value));

			    this.value	= itemBase.StaticData[key];
			    itemBase.StaticData.Remove( key );
			    itemBase.StaticData.Add( value, this.value );

			    key = value;

			    OnChanged();
		    }
		    get { return key; }
	    }
	
	    public string Value {
		    set {
			    // An equal value returns without touching the dictionary or raising events.
			    if (value == this.value)
				    return;

			    this.value	= value;
			    itemBase.StaticData[key] = value;

			    OnChanged();
		    }
		    get { return value; }
	    }
    }

    public class StaticDataUIModel
    {
	    /// <summary>
	    /// Keyed by item. Entries stay until RemoveModel, so later calls for the same item reuse
	    /// the same model and its item objects.
	    /// </summary>
	    private static Hashtable modelHash = new Hashtable();

	    public static StaticDataUIModel GetModel(Zenleza.OC.Core.ItemBase item)
	    {
		    if (modelHash.ContainsKey(item))
			    return modelHash[item] as StaticDataUIModel;
		    else
		    {
			    StaticDataUIModel model = new StaticDataUIModel(item);
			    modelHash.Add(item, model);
			    return model;
		    }
	    }

	    public static bool RemoveModel(Zenleza.OC.Core.ItemBase item)
	    {
		    if (modelHash.ContainsKey(item))
		    {
			    modelHash.Remove(item);
			    return true;
		    }
		    return false;
	    }

	    public event EventHandler ItemsChanged;
	    protected void OnItemsChanged()
	    {
		    // While an update is in progress, only record that something changed; EndUpdate raises
		    // the event once.
		    if (isUpdating)
		    {
			    eventFired = true;
			    return;
		    }

            if (ItemsChanged != null)
                ItemsChanged(this, EventArgs.Empty);
	    }

	    private Zenleza.OC.Core.ItemBase itemBase;
	    private Design.Common.LegacyFramework.CommandStack cmdStack;
        private ArrayList list = new ArrayList();

	    /// <summary>
	    /// Uses the editor's shared command stack field. The second constructor also accepts a null
	    /// stack, in which case commands are executed directly.
	    /// </summary>
	    public StaticDataUIModel(Zenleza.OC.Core.ItemBase itemBase)
		    : this(itemBase, Editors.WorkflowEditor._commands)
	    {
	    }

	    public StaticDataUIModel(Zenleza.OC.Core.ItemBase itemBase, Design.Common.LegacyFramework.CommandStack cmdStack)
	    {
            if( itemBase == null )
			    throw new ArgumentNullException("itemBase");

		    this.itemBase	= itemBase;
		    this.cmdStack	= cmdStack;
			
		    IEnumerable<string> keys = itemBase.StaticData.Keys;
    	
		    // The list starts in the order the dictionary enumerates its keys.
		    foreach( string key in keys)
			    list.Add( new StaticDataItem(key, itemBase.StaticData[key], itemBase, this) );
	    }

	    private bool isUpdating = false;
	    private bool eventFired = false;
	
	    public CommandStack CmdStack
	    { get {return cmdStack;} }

	    /// <summary>
	    /// Calls are not counted, so the first EndUpdate ends any nested BeginUpdate calls.
	    /// </summary>
	    public void BeginUpdate()
	    {
		    isUpdating = true;
	    }
	
	    /// <summary>
	    /// Raises ItemsChanged at most once, and only if a change was suppressed since BeginUpdate.
	    /// </summary>
	    public void EndUpdate()
	    {
		    isUpdating = false;
		    if (eventFired)
		    {
			    eventFired = false;
			    OnItemsChanged();
		    }
	    }

	    public void AddNew()
	    {
            string keyName = Zenleza.OC.OCMS.Localization.ResourceFacade.Instance.GetString("WorkflowEditor.StaticData.KeyName");
            string valueName = Zenleza.OC.OCMS.Localization.ResourceFacade.Instance.GetString("WorkflowEditor.StaticData.ValueName");

            // check key names that already exist in the static data collection and adjust as nessesary
            int idx = 1;
            // Picks the first free numbered key. For example, with K as the localized key name, if
            // K 1 and K 2 exist, the new key is K 3.
            string newKey = keyName + " " + idx;
            while (itemBase.StaticData.ContainsKey(newKey))
            {
                idx++;
                newKey = keyName + " " + idx;
            }

		    Add( newKey, valueName );
	    }

	    public void Add(string key, string value)
	    {
		    // The change is wrapped in a command so it can run through the command stack; with no
		    // stack, the command is executed directly.
		    AddStaticDataItemCmd cmd = new AddStaticDataItemCmd( key, value, itemBase );

		    if (cmdStack != null)
			    cmdStack.Execute( cmd );
		    else
			    cmd.Execute();
	    }

	    internal void InternalAdd(string key, string value, int idx)
	    {
            // A non-negative idx inserts at that list position, such as one returned by
            // GetIndeces; a negative idx appends.
            if (idx >= 0)
                list.Insert(idx, new StaticDataItem(key, value, itemBase, this));
            else
                list.Add(new StaticDataItem(key, value, itemBase, this));

		    itemBase.StaticData.Add(key, value);

		    OnItemsChanged();
	    }
		
	    internal void InternalRemove(string key)
	    {
            // A key missing from the dictionary leaves the list untouched. ItemsChanged is raised
            // in finally, so listeners are notified even after a no-op or a failure.
            try
            {
                if (itemBase.StaticData.ContainsKey(key))
                {
                    itemBase.StaticData.Remove(key);
                    StaticDataItem itemToRemove = null;
                    foreach (StaticDataItem item in list)
                    {
                        if (item.Key == key)
                        {
                            itemToRemove = (StaticDataItem)item;
                            break;
                        }
                    }

                    if (itemToRemove != null)
                        list.Remove(itemToRemove);
                }
            }
            finally
            {
                OnItemsChanged();
            }
	    }

        /// <summary>
        /// Returns the list positions of the given keys, in the same order as the keys. Keys not in
        /// the list are skipped, so ["a","x"] with only "a" at position 2 gives [2].
        /// </summary>
        internal int[] GetIndeces(string[] keys)
        {
            ArrayList idxs = new ArrayList();

            foreach (string key in keys)
            {
                foreach(StaticDataItem item in list)
                {
                    if (item.Key == key)
                    {
                        idxs.Add(list.IndexOf(item));
                        break;
                    }
                }
            }

            return idxs.ToArray(typeof(int)) as int[];
        }

	    public void Remove(string key)
	    {
		    RemoveStaticDataItemCmd cmd = new RemoveStaticDataItemCmd( new string[]{key}, itemBase );

		    if (cmdStack != null)
			    cmdStack.Execute( cmd );
		    else
			    cmd.Execute();
	    }
	
	    public void RemoveRange(string[] keys)
	    {
		    RemoveStaticDataItemCmd cmd = new RemoveStaticDataItemCmd( keys, itemBase );

		    if (cmdStack != null)
			    cmdStack.Execute( cmd );
		    else
			    cmd.Execute();
	    }

	    /// <summary>
	    /// Returns a new array, so callers can iterate over it while the list changes.
	    /// </summary>
	    public StaticDataItem[] ToArray()
	    {
		    return list.ToArray(typeof(StaticDataItem)) as StaticDataItem[];
	    }

	    /// <summary>
	    /// Item edits surface as a model-level event and obey BeginUpdate.
	    /// </summary>
	    internal void ItemChanged(StaticDataItem item)
	    {
		    OnItemsChanged();
	    }
    }
}
