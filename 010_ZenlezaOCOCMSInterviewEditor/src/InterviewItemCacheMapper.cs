/*
 * Keeps a cut or copied node collection in memory. StoreData stores references to the collection
 * and the operation, and does not serialize them. The base GetData returns that same collection
 * and throws NotSupportedException while nothing has been stored.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;

namespace Zenleza.OC.OCMS.InterviewEditor
{
	/// <summary>
	/// Mapper that keeps the stored nodes in memory.
	/// </summary>
	[Serializable]
	public class InterviewItemCacheMapper : InterviewMapperBase 
	{
		#region Fields
		private CopyCutOperation _operation;
		private NodeCollection _nodes;	
		#endregion
		
		#region Methods

			/// <summary>
			/// Stores the data in cache.
			/// </summary>
			/// <param name="obj">The <c>NodeCollections</c> to save.</param>
			/// <param name="operation">The clipboard operation.</param>
		public override void StoreData(NodeCollection obj, CopyCutOperation operation)
		{
            // The reference is stored as given, so later changes to the nodes are visible when
            // they are pasted.
            this._nodes = obj;
            this._operation = operation;
		}

		
		/// <summary>
		/// Retrieves the data currently in cache.
		/// </summary>
		/// <returns>A <see cref="Zenleza.OC.Design.Interview.Business.Services.NodeCollection" />.</returns>
			protected override NodeCollection InternalPaste (out CopyCutOperation operation)
		{
            operation = this._operation;
            return this._nodes;
		}


		#endregion all methods

	}
}
