using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;

using Zenleza.OC.Design.Common.LegacyFramework;

using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;

using Zenleza.OC.OCMS.InterviewEditor.Commands;
using Zenleza.OC.OCMS.InterviewEditor.LayoutEditor;

namespace Zenleza.OC.OCMS.InterviewEditor.Services
{
	/// <summary>
	/// Undo service for undo only component changes
	/// </summary>
	internal class UndoService : IUndoService
	{
		#region Fields

		private readonly IDesignerHost _host;
		private readonly CommandStack _commandStack;
		private IComponentChangeService _changeService;
		/// <summary>
		/// Stores current properties
		/// </summary>
		private readonly ArrayList _currentProperties = new ArrayList();
		/// <summary>
		/// Stores current values of the corresponding properties
		/// </summary>
		private readonly ArrayList _currentValues = new ArrayList();
		/// <summary>
		/// Stores changed properties for the transaction
		/// </summary>
		private readonly ArrayList _transactionItems = new ArrayList();
		/// <summary>
		/// Stores designers for the remove component
		/// </summary>
		private readonly IDictionary _removeParentStorage = new Hashtable();

		/// <summary>
		/// Stores components with the prior controls collections
		/// </summary>
		private readonly IDictionary _movedParents = new Hashtable();
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UndoService"/> class.
		/// </summary>
		/// <param name="host">Pointer to Designer hosts</param>
		public UndoService(IDesignerHost host)
		{
			_host = host;
			// Without a command stack service nothing is subscribed, so no commands are ever
			// recorded.
			ICommandStackService service = (ICommandStackService)_host.GetService(typeof(ICommandStackService));
			if (service != null)
			{
				this._commandStack = service.CommandStack;
				this.StartListening();
			}
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// Subscribe to corresponding events
		/// </summary>
		public void StartListening()
		{
			this._host.TransactionOpened += new EventHandler(this._host_TransactionOpened);
			this._host.TransactionClosed += new DesignerTransactionCloseEventHandler(this._host_TransactionClosed);
		}

		/// <summary>
		/// Unsubscribe from corresponding events
		/// </summary>
		public void StopListening()
		{
			this._host.TransactionOpened -= new EventHandler(this._host_TransactionOpened);
			this._host.TransactionClosed -= new DesignerTransactionCloseEventHandler(this._host_TransactionClosed);
		}

		/// <summary>
		/// Gets the changed items of the current transaction
		/// </summary>
		public IList TransactionItems
		{
			get { return this._transactionItems; }
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Handles the TransactionOpened event of the designer host.
		/// There we subscribe to IComponentChangeService events through IDesignerHost
		/// Component changed services needed only for changed web control properties(not layout)
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event parameters</param>
		private void _host_TransactionOpened(object sender, EventArgs e)
		{
			// Every transaction starts from empty state. This drops entries left by a rolled-back
			// transaction or by one whose changes all kept their values.
			this._transactionItems.Clear();
			this._currentProperties.Clear();
			this._currentValues.Clear();
			this._removeParentStorage.Clear();
			this._movedParents.Clear();

			this._changeService = (IComponentChangeService)this._host.GetService(typeof(IComponentChangeService));
			Trace.Assert(this._changeService != null);
			if (this._changeService != null)
			{
				// Change events are heard only while a transaction is open, so changes made
				// outside a transaction are not recorded.
				this._changeService.ComponentChanging += new ComponentChangingEventHandler(host_ComponentChanging);
				this._changeService.ComponentChanged += new ComponentChangedEventHandler(host_ComponentChanged);
			}
		}

		/// <summary>
		/// Called after transaction closed.There we tress to find moved components and save their in the
		/// command stack.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event parameters</param>
		private void _host_TransactionClosed(object sender, DesignerTransactionCloseEventArgs e)
		{
			// Detached before the commit check, so a rolled-back transaction also stops listening.
			this._changeService.ComponentChanging -= new ComponentChangingEventHandler(host_ComponentChanging);
			this._changeService.ComponentChanged -= new ComponentChangedEventHandler(host_ComponentChanged);
			if (e.TransactionCommitted)
			{
				//Find old parent for the cut and pasted layout elements
				this.FindMovedElements();

				// FindMovedElements runs before this check because a move that changes no other
				// property adds its command only there.
				if (this._transactionItems.Count > 0)
				{
					// Create the transaction
					ICommand command = new LayoutTransactionCommand(this._transactionItems);

					// This step actually executes the command
					this._commandStack.Execute(command);

					this._transactionItems.Clear();
					this._movedParents.Clear();
				}
			}
		}

		/// <summary>
		/// Called when IComponentChangeService fire ComponentChanging event if component changed
		/// and stores its property's names and property values in the collections
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event parameters</param>
		void host_ComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			PropertyDescriptor property = e.Member as PropertyDescriptor;

			if (property != null)
			{
				// Only the first snapshot of a component's child list is kept, so it holds the
				// children as they were before this transaction changed them.
				if (property.Name == "Controls")
				{
					// Add this for the moved components analyze
					if (_movedParents[e.Component] == null)
						this._movedParents.Add(e.Component, new ArrayList((ICollection)property.GetValue(e.Component)));
				}
				else if (this._currentProperties.IndexOf(new ComponentProperty(property, e.Component)) < 0)
				{
					// Eliminate duplicate recordings
					// Under the ComponentPropertyEditor, property has two values, which means that In ComponentPropertyEditor, modify 
					//			property status before push ok button, some layouts that contains same layouts.
					this._currentProperties.Add(new ComponentProperty(property, e.Component));
					// Bounds is stored as one Rectangle built from this component's Location and
					// Size, which must already have been recorded in this transaction. Location
					// (10,20) and Size (100,30) give Rectangle(10,20,100,30).
					if (property.Name == "Bounds")
					{
						PropertyDescriptor sizeProperty = TypeDescriptor.GetProperties(e.Component)["Size"];
						int sizeIndex = this._currentProperties.IndexOf(new ComponentProperty(sizeProperty, e.Component));

						PropertyDescriptor locationProperty = TypeDescriptor.GetProperties(e.Component)["Location"];
						int locationIndex = this._currentProperties.IndexOf(new ComponentProperty(locationProperty, e.Component));

						this._currentValues.Add(new Rectangle((Point)this._currentValues[locationIndex], (Size) this._currentValues[sizeIndex]));
					}
					else
					{
						// _currentValues stays parallel to _currentProperties: the value at index
						// i belongs to the property at index i.
						this._currentValues.Add(property.GetValue(e.Component));
					}
				}
			}
		}

		/// <summary>
		/// Called when IComponentChangeService fire ComponentChanged event if component changed
		/// there we find prior value for the changed property and add ChangeLayoutPropertyCommand to the transaction items.
		/// If component does not implements ILayoutElement we does not track changes, because for web control
		/// we will write value to markup immediatly.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event parameters</param>
		void host_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			PropertyDescriptor property = e.Member as PropertyDescriptor;
			if (property != null)
			{
				// Search for saved property name
				int index = this._currentProperties.IndexOf(new ComponentProperty(property, e.Component));
				// Only properties announced in ComponentChanging have a prior value to compare
				// against.
				if (index >= 0)
				{
					//We need to change layout control changes only, because we write properties in the markup for the 
					//Web Controls immediatly
					ILayoutElement layoutElement = e.Component as ILayoutElement;
					// If the value did not change, or the component is not an ILayoutElement,
					// nothing is recorded and the entry stays, so this property is not captured
					// again in this transaction.
					if (!object.Equals(this._currentValues[index], e.NewValue) && layoutElement != null)
					{
						this._transactionItems.Add(new ChangeLayoutPropertyCommand(layoutElement, property, this._currentValues[index], e.NewValue));
						// Both lists lose the same index so they stay parallel, and the next
						// change of this property records a fresh prior value.
						this._currentProperties.RemoveAt(index);
						this._currentValues.RemoveAt(index);
					}
				}
			}
		}
		#endregion

		#region Utility methods

		/// <summary>
		/// Try to find layout elements that has not got parent.
		/// So if they belongs to moved control(Moved - i.e changed collection of controls,
		/// but control itself is remain on the layout) we change its property and add
		/// MovedComponentCommand command to the command stack.
		/// </summary>
		private void FindMovedElements()
		{
			ArrayList movedElements = new ArrayList();

			//Search tables for components with changed controls collections
			ILayoutContainer oldParent = null;
			ILayoutContainer newParent = null;
			// A child from a component's prior list counts as moved when another component with a
			// recorded Controls change now contains it. Every key must be a Control that is also
			// an ILayoutContainer.
			foreach (System.Windows.Forms.Control key in this._movedParents.Keys)
			{
				foreach (System.Windows.Forms.Control control in (ArrayList)this._movedParents[key])
				{
					//Search for controls that are parented&siterd to the other component
					foreach (System.Windows.Forms.Control movedKey in this._movedParents.Keys)
					{
						if (movedKey != key && movedKey.Controls.Contains(control))
						{
							movedElements.Add(control);
							ControlMetaData.SetData(control, "status", MetaDataStatus.New);
							// Each match overwrites this pair, so the single command gets the
							// parents of the last moved element found.
							oldParent = (ILayoutContainer)key;
							newParent = (ILayoutContainer)movedKey;
							break;
						}
					}
				}
			}

			// A command is added only when something moved, and every moved control must implement
			// ILayoutElement for the array conversion.
			if (movedElements.Count > 0)
				this._transactionItems.Add(
					new MovedComponentCommand((ILayoutElement[])movedElements.ToArray(typeof(ILayoutElement)),
					oldParent, newParent));
		}
		#endregion

		#region Structs
		
		/// <summary>
		/// Inner class for storing changing the properties
		/// </summary>
		private struct ComponentProperty
		{
			/// <summary>
			/// Lookups build a new ComponentProperty, so equality compares the descriptor and the
			/// component, not the instance.
			/// </summary>
			private readonly PropertyDescriptor _property;
			private readonly object _component;

			/// <summary>
			/// Initializes a new instance of the <see cref="ComponentProperty"/> class.
			/// </summary>
			/// <param name="property">Property of the changed component</param>
			/// <param name="Component">Changed compoonent</param>
			public ComponentProperty(PropertyDescriptor property, object Component)
			{
				this._property = property;
				this._component = Component;
			}

			/// <summary>
			/// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
			/// </summary>
			/// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
			/// <returns>
			/// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
			/// </returns>
			public override bool Equals(object obj)
			{
				ComponentProperty other = (ComponentProperty)obj;
				return this._property.Equals(other._property) && _component.Equals(other._component);
			}
			
			/// <summary>
			/// Equals operator
			/// </summary>
			/// <param name="a">Property descriptor</param>
			/// <param name="b">Property descriptor</param>
			/// <returns>True if <paramref name="a"/> equals <paramref name="b"/> otherwise false</returns>
			public static bool operator==(ComponentProperty a, ComponentProperty b)
			{
				return a.Equals(b);
			}

			/// <summary>
			/// Not equals operator
			/// </summary>
			/// <param name="a">Property descriptor</param>
			/// <param name="b">Property descriptor</param>
			/// <returns>True if not <paramref name="a"/> equals <paramref name="b"/> otherwise false</returns>
			public static bool operator!=(ComponentProperty a, ComponentProperty b)
			{
				return !a.Equals(b);
			}

			/// <summary>
			/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"></see> is suitable for use in hashing algorithms and data structures like a hash table.
			/// </summary>
			/// <returns>
			/// A hash code for the current <see cref="T:System.Object"></see>.
			/// </returns>
            public override int GetHashCode()
            {
                unchecked
                {
                    // XOR of both hashes gives equal pairs equal hashes, matching Equals.
                    return _property.GetHashCode() ^ _component.GetHashCode();
                }
            }
		}
		#endregion
	}
}
