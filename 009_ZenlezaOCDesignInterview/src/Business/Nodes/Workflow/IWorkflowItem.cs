/*
 * Workflow item contract that links items through predecessors. Links can be added, removed by
 * link or by item, checked beforehand, and queried in either direction; each item also exposes a
 * normal icon and a mouse-over icon.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	public interface IWorkflowItem: IWorkflowNode, IIconable, ISecurityResource
	{

		string PurposeRule {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}

		IEnumerable<IPredecessor> Predecessors {
			[DebuggerStepThrough()]
			get;
			[DebuggerStepThrough()]
			set;
		}
		/// <summary>
		/// Returns the IPredecessor link it creates, which is the type the first RemovePredecessor
		/// overload accepts.
		/// </summary>
		IPredecessor AddPredecessor(IWorkflowItem predecessor);
		
		void RemovePredecessor(IPredecessor predecessorItem);

		void RemovePredecessor(IWorkflowItem predecessor);
		
		bool CanAddPredecessor(IWorkflowItem workflowItem);

		/// <summary>
		/// Overload that also reports, through reason, why the predecessor can't be added.
		/// </summary>
		bool CanAddPredecessor(IWorkflowItem workflowItem, out string reason);
		
		bool IsPredecessor(IWorkflowItem workflowItem);

		bool IsSuccessor(IWorkflowItem workflowItem);
		
		System.Drawing.Image Icon {
			[DebuggerStepThrough()]
			get;
		}

		
		System.Drawing.Image MouseOverIcon {
			[DebuggerStepThrough()]
			get;
		}
	}
}
