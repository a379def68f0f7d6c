/*
 * Builds OperationInfo values that tell callers whether Cut, Copy or Paste may run on an item,
 * with a localized caption and message when they may not. Cut and Copy apply the same checks in
 * the same order: a null item, then any predecessors, then any successors. Each returns at the
 * first failure. Paste takes its answer from the clipboard facade and never carries an error text.
 * The single instance is reached through Instance, because the constructor is private.
 */
namespace Zenleza.OC.OCMS.WorkflowEditor
{
	using Zenleza.OC.Core;
	using Zenleza.OC.OCMS.Localization;

	internal class ItemBaseOperationInfoFactory
	{
		public static readonly ItemBaseOperationInfoFactory Instance = 
			new ItemBaseOperationInfoFactory(); 

		private ItemBaseOperationInfoFactory()
		{

		}

		/// <summary>
		/// Creates OperationInfo for 'Cut' operation for the specified item.
		/// </summary>
		/// <param name="item">ItemBase instance.</param>
		/// <returns>OperationInfo instance populated with appropriate values.</returns>
		public OperationInfo CanCut(ItemBase item)
		{
			// A null item is caught here before Predecessors is read, and the title and message
			// describe the null case.
			bool isOk = (item != null);

			// This is used as the OperationName of every result, whether or not the cut is
			// allowed.
			string operationInfo = ResourceFacade.Instance.GetString("Menu.Edit.Cut");
			
			string errorMessage = string.Empty;
			string errorTitle = string.Empty;

			if (!isOk)
			{
				errorTitle = ResourceFacade.Instance.GetMessage("msg_title_item_null");
				errorMessage = ResourceFacade.Instance.GetMessage("msg_item_null");				
				
				return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
			}

			// An item with both predecessors and successors reports only the predecessor error,
			// because this check returns first.
			if (item.Predecessors.Count > 0)
			{
				isOk = false;
				errorTitle = ResourceFacade.Instance.GetMessage("err_title_has_predecessors");
				errorMessage = ResourceFacade.Instance.GetMessage("err_has_predecessors");

				return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
			}

			if (item.Successors.Count > 0)
			{
				isOk = false;
				errorTitle = ResourceFacade.Instance.GetMessage("err_title_has_successors");
				errorMessage = ResourceFacade.Instance.GetMessage("err_has_successors");

				return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
			}

			// This is reached only while isOk is still true, so the caption and description are
			// empty strings.
			return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
		}

		/// <summary>
		/// Creates OperationInfo for 'Copy' operation for the specified item.
		/// </summary>
		/// <param name="item">ItemBase instance.</param>
		/// <returns>OperationInfo instance populated with appropriate values.</returns>
		public OperationInfo CanCopy(ItemBase item)
		{
			bool isOk = (item != null);

			string operationInfo = ResourceFacade.Instance.GetString("Menu.Edit.Copy");
			
			string errorMessage = string.Empty;
			string errorTitle = string.Empty;


			if (!isOk)
			{				
				errorTitle = ResourceFacade.Instance.GetMessage("msg_title_item_null");
				errorMessage = ResourceFacade.Instance.GetMessage("msg_item_null");				
				
				return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
			}

			// The rule is the same as for Cut: an item linked to other items in either direction
			// cannot be copied.
			if (item.Predecessors.Count > 0)
			{
				isOk = false;
				errorTitle = ResourceFacade.Instance.GetMessage("err_title_has_predecessors");
				errorMessage = ResourceFacade.Instance.GetMessage("err_has_predecessors");

				return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
			}

			if (item.Successors.Count > 0)
			{
				isOk = false;
				errorTitle = ResourceFacade.Instance.GetMessage("err_title_has_successors");
				errorMessage = ResourceFacade.Instance.GetMessage("err_has_successors");

				return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
			}

			return new OperationInfo(isOk, errorTitle, errorMessage, operationInfo);
		}

		/// <summary>
		/// Creates OperationInfo for 'Paste' operation for the specified item.
		/// </summary>
		/// <param name="item">ItemBase instance.</param>
		/// <returns>OperationInfo instance populated with appropriate values.</returns>
		public OperationInfo CanPaste(ItemBase item)
		{
			bool isOk = ClipboardFacade.Instance.CanPaste(item);

			string operationInfo = ResourceFacade.Instance.GetString("Menu.Edit.Paste");
			
			// Caption and description stay empty even when isOk is false, so callers get no reason
			// text for a refused paste.
			return new OperationInfo(isOk, string.Empty, string.Empty, operationInfo);
		}
	}	
}
