/*
 * Shared logic for the clipboard and cache mappers. Subclasses provide only StoreData and
 * InternalPaste. The base class uses InternalPaste both for GetData, which throws when nothing is
 * stored, and for the paste checks, which inspect the stored nodes without consuming them.
 * CanCopyOnto checks only whether each node's type may be added to the target. CanCutOnto also
 * rejects targets that would place a node inside itself or back under its current parent. The
 * explicit IClipBoardMapper members forward to the virtual methods, so overrides in subclasses are
 * reached through the interface as well.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor
{
	/// <summary>
	/// Base class for interview item ClipBoard mappers.
	/// </summary>
	[Serializable]
    public abstract class InterviewMapperBase : IClipBoardMapper
	{
        /// <summary>
        /// The specified format for the clipboard data.
        /// </summary>
        public static readonly string Format = "NodeCollection";

		/// <summary>
		/// Internal RetrieveObject using clipboard.
		/// </summary>
		/// <returns></returns>
		protected abstract NodeCollection InternalPaste(out CopyCutOperation operation);

		/// <summary>
		/// Stores data on the clipboard.
		/// </summary>
        /// <param name="nodes">The collection of nodes to place on the clipboard.</param>
        /// <param name="clipOperation">The clipboard operation.</param>
		public abstract void StoreData(NodeCollection nodes, CopyCutOperation clipOperation);

		/// <summary>
		/// Gets an object from the clipboard.
		/// </summary>
        /// <param name="clipOperation">The clipboard operation.</param>
		/// <returns>A <see cref="NodeCollection"/>.</returns>
        public virtual NodeCollection GetData(out CopyCutOperation clipOperation)
		{
            // Empty storage is reported as a NotSupportedException rather than as a null result,
            // so Paste never receives a null collection from this path.
            NodeCollection inn = InternalPaste(out clipOperation);

            if (inn == null)
			{
                throw new NotSupportedException("no data to paste");
			}

            return inn as NodeCollection;
		}

		/// <summary>
		/// Verifies that the stored nodes can be pasted onto the target node.
		/// </summary>
		/// <param name="target">The node to paste to.</param>
		/// <returns>True if the node can be pasted to another node, otherwise false.</returns>
		public virtual bool CanCopyOnto(INode target)
		{
		    // if there is a target
			if (target != null)
			{
				CopyCutOperation op;

				// retrieve the data being copied
                NodeCollection collection = InternalPaste(out op);

				// if there are data
				if (collection != null)
				{
                    // Every stored node must have a type that the target accepts. An empty stored
                    // collection passes and yields true.
                    foreach (INode child in collection)
					{
                        // if one of the nodes cannot be added to the parent then abort
						if (!target.CanAdd(child.GetType()))
						{
							return false;
						}
					}
                    
                    return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Does the current data can be copied somewhere.
		/// </summary>
		/// <param name="data">A <see cref="NodeCollection"/> to copy.</param>
		/// <returns>True/false.</returns>
        public virtual bool CanCopy(NodeCollection data)
		{
            // Any questionnaire in the selection blocks copying. An empty collection returns true.
            foreach (INode obj in data)
			{
                if (obj is IQuestionnaire)
				{
					return false;
				}
			}
            
            return true;
		}

		/// <summary>
		/// Can the current data clipboard be cut onto the specified node
		/// </summary>
		/// <param name="target">Target INode</param>
		/// <returns>True/False</returns>
        public virtual bool CanCutOnto(INode target)
		{
            // if a target exists
			if (target != null)
			{
				CopyCutOperation op;
                NodeCollection collection = InternalPaste(out op);

                // if there are data to move in the clipboard
                if (collection != null)
                {
                    // Each node is checked against four rules, and the first failing rule returns
                    // false. Only when no rule fails for any node is the cut accepted, and an
                    // empty collection is accepted.
                    foreach (INode child in collection)
                    {
                        // restrict the movement of a parent into one of its children
                        if (target.IsChildOf(child))
                        {
                            return false;
                        }

                        // restrict target from being itself
                        if (object.ReferenceEquals(target, child))
                        {
                            return false;
                        }

                        // restrict target from being the current parent
                        if (object.ReferenceEquals(target, child.Parent))
                        {
                            return false;
                        }

                        // if one of the nodes cannot be added to the parent then abort
                        if (!target.CanAdd(child.GetType()))
                        {
                            return false;
                        }
                    }
                    
                    return true;
                }
			}

			return false;
		}

        #region IClipBoardMapper Members

        /// <summary>
        /// The explicit interface members only forward to the public virtual methods, so callers
        /// that hold an IClipBoardMapper get the overridden behaviour.
        /// </summary>
        void IClipBoardMapper.StoreData(NodeCollection data, CopyCutOperation operation)
        {
            this.StoreData(data, operation);
        }

        NodeCollection IClipBoardMapper.GetData(out CopyCutOperation operation)
        {
            return this.GetData(out operation);
        }

        bool IClipBoardMapper.CanCopy(NodeCollection data)
        {
            return this.CanCopy(data);
        }

        bool IClipBoardMapper.CanCopyOnto(INode target)
        {
            return this.CanCopyOnto(target);
        }

        bool IClipBoardMapper.CanCutOnto(INode target)
        {
            return this.CanCutOnto(target);
        }
        #endregion
    }
}
