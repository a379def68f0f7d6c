/*
 * Edits a node's list of script resources as a ContentIdCollection. New items come from a script
 * selector dialog, not a plain constructor, and the list is replaced only when its contents
 * change. CreateCollectionForm keeps the form so it can own the selector dialog, so the form must
 * exist before CreateInstance runs.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	using System;
	using System.ComponentModel.Design;
	using System.Linq;
	using Zenleza.OC.Design.Common;
	using Zenleza.OC.Design.Common.Configuration;
	using Zenleza.OC.Design.Common.Controls.ResourceSelector;
	using Zenleza.OC.Design.Interview.Business.ImportExport;
	using Zenleza.OC.Design.Interview.Interface.Nodes;

	public class ScriptCollectionEditor : CollectionEditor
	{
		private const string ResourceDialogConfigSectionName = "ResourceDialogs";
		private CollectionForm _form;

		public ScriptCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(ContentId);
		}

		protected override object CreateInstance(Type itemType)
		{
			// Context.Instance must be an INode. Its root supplies the configuration and stores
			// the server and credentials of the last confirmed choice.
			var editingNode = Context.Instance as INode;
			var root = editingNode.FindRoot();
			var configurationService = (IConfigurationService)root.GetService(typeof(IConfigurationService));
			var resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.Script);
			var resourceSelector = new ScriptSelector(resourceSelectorFacade.GetResourcesFromServer,
			                                          resourceSelectorFacade.
			                                          	GetResourcesFromFiles,
			                                          configurationService.
			                                          	GetConfigurationSection(
			                                          	ResourceDialogConfigSectionName, false))
			                       	{
			                       		MultiSelect = false
			                       	};
			if (resourceSelector.ShowDialog(_form) == System.Windows.Forms.DialogResult.OK)
			{
				root.LastUsedServer = resourceSelector.Server;
				root.LastCredentials = resourceSelector.Credentials;
				return resourceSelector.FirstResource;
			}

			// If the dialog is cancelled and there is no Container, this returns an empty
			// ContentIdCollection, which SetItems treats as a marker; with a Container it returns
			// null.
			if (Context.Container == null)
			{
				return new ContentIdCollection();
			}

			return null;
		}

		protected override CollectionForm CreateCollectionForm()
		{
			var editingNode = Context.Instance as INode;
			if (editingNode != null)
			{
				_form = base.CreateCollectionForm();
				return _form;
			}

			throw new ArgumentException("Scripts does not support setting scripts "
										+ "more than one activity at the same time.");
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new[] { typeof(ContentId) };
		}

		protected override object SetItems(object editValue, object[] value)
		{
			// A single ContentIdCollection item, which is the cancel marker, clears the whole list
			// to an empty collection.
			if (value.Length == 1 && value[0] is ContentIdCollection)
			{
				return new ContentIdCollection();
			}

			var collection = (ContentIdCollection)editValue;
			var newItems = value.Where(item => !(item is ContentIdCollection)).Cast<ContentId>();
			var comparer = new ContentIdComparer();

			// The new items are compared with the current ones in order using ContentIdComparer.
			// If they match, the same instance is returned so no change is seen. Otherwise, for
			// example when two scripts are swapped, a new collection is built.
			bool same = newItems.SequenceEqual(collection, comparer);
			if (same)
			{
				return collection;
			}

			return new ContentIdCollection(newItems);
		}
	}
}
