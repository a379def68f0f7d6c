using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using System.ComponentModel;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.InterviewEditor.Commands;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
	/// <summary>
	/// Abstract class for displaying properties of nodes
	/// </summary>
	public abstract class AbstractNodeProperties : AbstractCommandSupportingProperties
	{
		/// <summary>
		/// The node being edited
		/// </summary>
		protected INode _node;
		/// <summary>
		/// Constructor which sets the node
		/// </summary>
		/// <param name="node"></param>
		/// <param name="commandStack"></param>
		public AbstractNodeProperties(INode node, CommandStack commandStack)
			: base(commandStack)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			this._node = node;
		}

		/// <summary>
		/// A setter/getter for the text of this node
		/// </summary>
		[LocalizedCategory("BasicData")]
		public virtual string Text
		{
			get
			{
				return _node.Text;
			}
			set
			{
				// Setters do not assign directly. They issue undoable commands, so the getter
				// reflects the change only once the command has run.
				_ExecuteCommand(new SetValueCommand(Node, value, "Text"));
			}
		}

		/// <summary>
		/// A setter/getter for the Id of this node
		/// </summary>
		[LocalizedCategory("BasicData")]
		public virtual string Id
		{
			get
			{
				return _node.Id;
			}
			set
			{
				// Renaming uses its own command rather than SetValueCommand on "Id".
				_ExecuteCommand(new RenameItemCommand(Node, value));
			}
		}

		/// <summary>
		/// A setter/getter for the description of this node
		/// </summary>
		[LocalizedCategory("BasicData")]
		public virtual string Description
		{
			get
			{
				return _node.Description;
			}
			set
			{
				_ExecuteCommand(new SetValueCommand(Node, value, "Description"));
			}
		}

		/// <summary>
		/// Getter for the node being edited
		/// </summary>
		[Browsable(false)]
		public INode Node
		{
			get
			{
				return _node;
			}
		}
	}
}
