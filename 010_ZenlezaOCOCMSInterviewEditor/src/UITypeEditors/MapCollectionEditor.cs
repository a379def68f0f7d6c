using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using Zenleza.OC.OCMS.InterviewEditor.PropertyTypes;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// Editor for a <see cref="Design.Interview.Business.Services.MapCollection"/>.
    /// </summary>
    public class MapCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        /// <summary>
        /// Initializes the MapCollectionEditor
        /// </summary>
        /// <param name="type"></param>
        public MapCollectionEditor(Type type) : base(type)
        {

        }

        /// <summary>
        /// Overrides <see cref="System.ComponentModel.Design.CollectionEditor.CanRemoveInstance" />.
        /// </summary>
        /// <param name="value">
        /// Provides a list of instances that are allowed to be removed 
        /// from the current collection. 
        /// </param>
        /// <returns>Always returns true, as all map items can be removed.</returns>
        protected override bool CanRemoveInstance(object value)
        {
            // Every map may be removed; the base check is bypassed.
            return true;
        }

        /// <summary>
        /// Gets the <see cref="Type"/> for collection items based on properties that allow collection items to be inherited from.
        /// </summary>
        /// <returns>
        /// Always returns the type for <see cref="MapProperties"/>
        /// </returns>
        protected override Type CreateCollectionItemType()
        {
            return typeof(MapProperties);
        }

        /// <summary>
        /// Creates an instance of the collection item type.
        /// </summary>
        /// <param name="itemType">The type of item to create.</param>
        /// <returns>A new instance of the specified object.</returns>
        protected override object CreateInstance(Type itemType)
        {
            // A new item gets a fresh SimpleMap whose Tag holds its MapProperties, so GetItems and
            // SetItems can move between the map and its properties.
            if (itemType == typeof(MapProperties))
            {
                //When adding a new Map, create a new node to go into the design map
                INode seed = ((ElementProperties)Context.Instance).Node;
                // The seed comes from the property grid's selected ElementProperties; without it
                // there is no node to attach the map to.
                if (seed == null) throw new NoNullAllowedException("Missing seed node in node selector.");
                IMap m = new SimpleMap();
                m.Tag = new MapProperties(m, seed);
                return m.Tag;
            }
            return base.CreateInstance(itemType);
        }

        /// <summary>
        /// Gets the items for the specified <paramref name="editValue"/>. 
        /// </summary>
        /// <param name="editValue">
        /// The object holding the items.
        /// </param>
        /// <returns>An array of items of the specified value.</returns>
        protected override object[] GetItems(object editValue)
        {
            MapCollection mc = editValue as MapCollection;
            if (mc != null)
            {
                ArrayList list = new ArrayList(mc.Count);
                foreach (IMap i in mc)
                {
                    // Tags are built lazily and kept on the map, so reopening the editor returns
                    // the same property objects instead of new ones.
                    if (i.Tag == null)
                    {
                        // Maps without an element get plain MapProperties tied to the seed; maps
                        // with one get extender properties bound to the root's command stack, so
                        // edits can be undone.
                        if (i.Element == null)
                        {
                            //When adding a new Map, create a new node to go into the design map
                            INode seed = ((ElementProperties)Context.Instance).Node;
                            if (seed == null)
                                throw new NoNullAllowedException("Missing seed node in node selector.");
                            i.Tag = new MapProperties(i, seed);
                        }
                        else
                        {
                            ICommandStackService cs = (ICommandStackService)((IServiceProvider)((INode)i.Element).FindRoot()).GetService(typeof(ICommandStackService));
                            if (cs == null)
                                throw new NoNullAllowedException("Missing Command Stack");
                            i.Tag = ExtenderPropertiesFacade.Instance.GetExtenderProperties(i, (INode)i.Element, cs.CommandStack);
                        }
                        
                    }
                    list.Add(i.Tag);
                }
                // The cast to MapProperties[] requires every Tag to be a MapProperties; extender
                // properties of any other type would fail here.
                return (MapProperties[])list.ToArray(typeof(MapProperties));
            }
            return base.GetItems(editValue);
        }
          
        /// <summary>
        /// Sets the specified collection items to the collection.
        /// </summary>
        /// <param name="editValue">The target collection.</param>
        /// <param name="value">The items to add to the specified collection.</param>
        /// <returns>A collection that contains the specified items.</returns>
        protected override object SetItems(object editValue, object[] value)
        {
            MapCollection mc = editValue as MapCollection;
            if (mc != null)
            {
                // Items are converted back from their properties to the maps, since the collection
                // stores IMap, not MapProperties.
                ArrayList list = new ArrayList(value.Length);
                foreach (MapProperties m in value)
                {
                    //Since MapProperties ties to a node, but those nodes aren't part of the Tag,
                    //we have to maintain these relationships because they could get lost otherwise.
                    list.Add(m.Node);
                }
                return base.SetItems(editValue, (IMap[])list.ToArray(typeof(IMap)));
            }
            return base.SetItems(editValue, value);
        }
    }
}
