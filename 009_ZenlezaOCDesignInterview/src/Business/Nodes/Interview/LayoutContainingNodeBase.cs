/*
 * An abstract node base owns a root layout container, the BuildTable and Layout XML strings, and
 * an optional legacy-id map. Subclasses supply ResetLayout to build their default layout. Binary
 * serialization stores the root container through LayoutElementSerializer and rebinds it to this
 * node on load. OnDeserialization then re-adds the layout elements of child nodes into that
 * container, and it must run after the children exist. The BuildTable and Layout setters accept a
 * value only when it passes XML validation. ValidateLayoutIntegrity compares Layout against a
 * stored hash.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Exceptions;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Interview
{
	[Serializable]
	public abstract class LayoutContainingNodeBase : NodeBase, ILayoutableContainer
	{
		/// <summary>
		/// This is the root container into which child layout elements are added. It is null until
		/// a subclass, the copy constructor or deserialization sets it.
		/// </summary>
		private ILayoutContainer _coreLayoutElement;
		private string _buildtable = "";
		private string _layout = "";

		protected LayoutContainingNodeBase()
		{
		}

		protected LayoutContainingNodeBase(String ID, String name)
			: base(ID, name)
		{
		}

		protected LayoutContainingNodeBase(string id, string text, string description)
			: base(id, text, description)
		{
		}

		/// <summary>
		/// Copy Constructor, Clone.
		/// </summary>
		/// <param name="copyFrom"></param>
		protected LayoutContainingNodeBase(ILayoutableContainer copyFrom)
			: base(copyFrom)
		{
			// The copied properties are assigned with DisableValidation raised, and it is cleared
			// afterwards.
			DisableValidation = true;
			BuildTable = copyFrom.BuildTable;
			Layout = copyFrom.Layout;
			// copyFrom must have a core layout element, otherwise the Clone call throws a
			// NullReferenceException. Passing this makes the clone belong to the new node.
			CoreLayoutElement = (ILayoutContainer) ((ILayoutElement) copyFrom.CoreLayoutElement).Clone(this);
			DisableValidation = false;
		}

		#region Layout Methods

		public abstract void ResetLayout(ILayoutPositioner positioner, DefaultLayoutStore defaultLayout);

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Deserialization Constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected LayoutContainingNodeBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_buildtable = info.GetString("_buildtable");
			_layout = info.GetString("_layout");
			SerializedLayoutElement serializedLayoutElement = (SerializedLayoutElement) info.GetValue("_coreLayoutElement", typeof (SerializedLayoutElement));

			// Passing this binds the rebuilt container to this node as its owner.
			_coreLayoutElement = (ILayoutContainer) LayoutElementSerializer.DeSerialize(serializedLayoutElement, this);
		}

		/// <summary>
		/// Required for Serialization to work with the .NET Framework
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("_buildtable", _buildtable);
			info.AddValue("_layout", _layout);

			// The assertions check that a non-null core element produced a serialized form
			// carrying an ElementType. Whatever Serialize returns, null included, is stored.
			SerializedLayoutElement serializedLayoutElement = LayoutElementSerializer.Serialize(_coreLayoutElement);
			System.Diagnostics.Trace.Assert(_coreLayoutElement == null || serializedLayoutElement != null, "GetObjectData: serializedLayoutElement was null ");
			if (serializedLayoutElement != null)
			{
				System.Diagnostics.Trace.Assert(_coreLayoutElement == null || serializedLayoutElement.ElementType != null, "GetObjectData: serializedLayoutElement.ElementType was null");
			}

			info.AddValue("_coreLayoutElement", serializedLayoutElement);
		}


		/// <summary>
		/// Called when deserialization is completed.  This permits additional corrections and updates.
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);

			// For each child, a layoutable child contributes its own layout elements. A
			// radio-button child contributes those of its option children instead. Any other child
			// is skipped. _coreLayoutElement must be non-null if either kind of child is present.
			IEnumerator enumerator = Children.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ILayoutable layoutableChild = enumerator.Current as ILayoutable;
				if (layoutableChild != null)
				{
					foreach (ILayoutElement childLayoutElement in layoutableChild.GetLayoutElements())
						_coreLayoutElement.Add(childLayoutElement);

					continue;
				}

				IRadioButtonElement radioButtonChild = enumerator.Current as IRadioButtonElement;
				if (radioButtonChild != null)
				{
					// Each option child is cast to ILayoutable by the foreach, so a child that is
					// not ILayoutable throws an InvalidCastException.
					foreach (ILayoutable optionChild in ((INode) radioButtonChild).Children)
					{
						foreach (ILayoutElement childLayoutElement in optionChild.GetLayoutElements())
							_coreLayoutElement.Add(childLayoutElement);
					}
					continue;
				}
			}
		}

		#endregion

		#region Properties

		public virtual int Columns
		{
			// The default width is 35 columns. Group overrides this to derive the count from the
			// control width.
			get { return (35); }
		}

		public String BuildTable
		{
			get { return (_buildtable); }
			set
			{
				string xml;
				// On failure the old value is kept and the XML text reported by ValidateXML is
				// passed to ValidationFailed.
				if (Validation.ValidateXML(value, true, out xml))
				{
					_buildtable = value;
					OnChanged(EventArgs.Empty);
				}
				else
				{
					ValidationFailed(ErrorCode.InValidXmlSyntax, xml);
				}
			}
		}

		public String Layout
		{
			get { return (_layout); }
			set
			{
				string xml;
				if (Validation.ValidateXML(value, true, out xml))
				{
					_layout = value;
					OnChanged(EventArgs.Empty);
				}
				else
				{
					ValidationFailed(ErrorCode.InValidXmlSyntax, xml);
				}
			}
		}

		#endregion Properties

		#region IEditableCollectionNode Members

		public int GridSizeX
		{
			// This is the horizontal grid step; Group divides the control width by it.
			get { return 18; }
		}

		public int GridSizeY
		{
			get { return 20; }
		}

		ILayoutElementCore ILayoutable.CoreLayoutElement
		{
			get { return CoreLayoutElement; }
			// Assigning something that is not an ILayoutContainer through the interface throws an
			// InvalidCastException.
			set { CoreLayoutElement = (ILayoutContainer) value; }
		}

		public ILayoutContainer CoreLayoutElement
		{
			get { return _coreLayoutElement; }
			set { _coreLayoutElement = value; }
		}

		/// <summary>
		/// This stays null unless PopulateLegacyIds or the setter assigns it. Group writes legacy
		/// ids only when it is non-null.
		/// </summary>
		public IDictionary LegacyIds { get; set; }

		public ILayoutElement[] GetLayoutElements()
		{
			// The result has one element or none, never null.
			if (CoreLayoutElement != null)
				return new ILayoutElement[] {CoreLayoutElement};

			return new ILayoutElement[] {};
		}

		#endregion

		protected override ILayoutableContainer InnerFindContainer()
		{
			return this;
		}

		protected void PopulateLegacyIds(int[] keys, string[] values)
		{
			// Any previous map is replaced. keys and values are parallel arrays, so values must be
			// at least as long as keys. A duplicate key makes Hashtable.Add throw an
			// ArgumentException.
			LegacyIds = new Hashtable();
			for (int i = 0; i < keys.Length; i++)
			{
				LegacyIds.Add(keys[i], values[i]);
			}
		}

		protected void ValidateLayoutIntegrity(string hash)
		{
			// The check runs only when Layout is non-blank and a hash is supplied.
			if (!String.IsNullOrEmpty(Layout.Trim()) && Layout != null && hash != null)
			{
				bool valid = false;
				int numericHash;
				// A hash that parses as an integer, for example "12345", is accepted without
				// comparing anything.
				if (Int32.TryParse(hash, out numericHash))
				{
					// The hash is in the old format
					return;
				}

				// The hash is in the new format
				System.Security.Cryptography.SHA1Managed sha1 = new System.Security.Cryptography.SHA1Managed();
				// Otherwise the Base64 SHA-1 of Layout's UTF-8 bytes must equal hash exactly. Any
				// difference throws a LayoutLoadException.
				if (Convert.ToBase64String(sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Layout))) == hash)
					valid = true;

				if (!valid)
					throw new LayoutLoadException("Error loading layout. Integrity Failed: Layout may have been modified outside editor.");
			}
		}
	}
}
