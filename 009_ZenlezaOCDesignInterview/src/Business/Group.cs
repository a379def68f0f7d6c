/*
 * A questionnaire group node holds child groups and elements, along with style and border
 * settings, and converts to and from a backend QuestionnaireQuestion. Loading from a backend
 * question parses its custom-properties string, assigns the values with DisableValidation raised,
 * then builds the default layout. ConvertToBackendObject reverses that path. It writes the type
 * "Group", a sort order taken from the node's position under its parent, the legacy ids, and
 * custom properties that list the parent group and the ids of each child. Binary serialization
 * adds _styles and _showBorder to the fields the base class stores.
 */
namespace Zenleza.OC.Design.Interview.Business
{
	#region

	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Security.Cryptography;
	using System.Text;
	using System.Windows.Forms;
	using Zenleza.OC.Design.Common;
	using Zenleza.OC.Design.Common.CustomProperties;
	using Zenleza.OC.Design.Common.Icons;
	using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
	using Zenleza.OC.Design.Interview.Business.Services;
	using Zenleza.OC.Design.Interview.Interface;
	using Zenleza.OC.Design.Interview.Interface.Exceptions;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Interface.Layout.Config;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Interview.Questionnaire;
	using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

	#endregion

	[Serializable]
	[HelpIdAttribute("/Questionnaire_editor/01_Group_element.htm")]
	public sealed class Group : LayoutContainingNodeBase, IGroup
	{
		private string _styles = "";
		private bool _showBorder;


		/// <summary>
		/// No layout is built here, so CoreLayoutElement stays null until ResetLayout or
		/// deserialization sets it.
		/// </summary>
		public Group()
		{
		}

		/// <summary>
		/// Create a new instance of a group with the given ID and name.
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="name"></param>
		/// <param name="container"></param>
		/// <param name="defaultLayout"></param>
		public Group(String ID, String name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(ID, name)
		{
			// ResetLayout does nothing when container is null, which leaves CoreLayoutElement
			// unset.
			ResetLayout(container, defaultLayout);
		}

		/// <summary>
		/// for unserialization of the class
		/// </summary>
		/// <param name="backendQuestion"></param>
		/// <param name="container"></param>
		/// <param name="defaultLayout"></param>
		public Group(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(backendQuestion.Name, backendQuestion.Text, backendQuestion.Description)
		{
			// The backend stores group settings as one custom-properties string, and this parses
			// it into typed values.
			var grpCustomProperties = new GroupCustomProperties(backendQuestion.CustomProperties);

			// The flag is raised before the setters run and cleared only after ResetLayout, so
			// every load-time assignment below happens with it set.
			DisableValidation = true;

			BuildTable = grpCustomProperties.BuildTable;
			Layout = grpCustomProperties.Layout;
			Styles = grpCustomProperties.Styles;
			ShowBorder = grpCustomProperties.ShowBorder;
			ShowOnlyWhen = grpCustomProperties.ShowOnlyWhen;

			// This runs only after every loaded property has been assigned.
			ResetLayout(container, defaultLayout);

			DisableValidation = false;
		}

		/// <summary>
		/// Copy Constructor, Clone.
		/// </summary>
		/// <param name="copyFrom"></param>
		public Group(IGroup copyFrom)
			: base(copyFrom)
		{
			Styles = copyFrom.Styles;
			ShowBorder = copyFrom.ShowBorder;
			// Clone(this) binds the copied layout tree to this group rather than to copyFrom.
			CoreLayoutElement = (ILayoutContainer) ((ILayoutElement) copyFrom.CoreLayoutElement).Clone(this);
			ShowOnlyWhen = copyFrom.ShowOnlyWhen;
		}

		#region ISerializable Members

		/// <summary>
		/// Deserialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private Group(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// These key names must match those written in GetObjectData.
			_styles = info.GetString("_styles");
			_showBorder = info.GetBoolean("_showBorder");
		}

		/// <summary>
		/// Required for Serialization to work with the .NET Framework
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("_styles", _styles);
			info.AddValue("_showBorder", _showBorder);
		}

		#endregion

		#region Properties

		public override int Columns
		{
			get
			{
				// The core layout element must be a Control. Otherwise the cast yields null and
				// the assertion fires.
				var coreVisualElement = CoreLayoutElement as Control;
				System.Diagnostics.Trace.Assert(coreVisualElement != null);
				// Integer division by GridSizeX (18): a width of 360 gives 20 columns, and a width
				// of 370 also gives 20.
				return ((int) (coreVisualElement.Width/GridSizeX));
			}
		}

		#endregion Properties

		#region Layout Methods

		public override void ResetLayout(ILayoutPositioner positioner, DefaultLayoutStore defaultLayout)
		{
			if (positioner != null)
			{
				// Only the first created element becomes the core container. If none is created,
				// the previous CoreLayoutElement is kept.
				LayoutElementCollection elements = LayoutElementFacade.CreateDefaultLayout(this, positioner, defaultLayout);

				if (elements.Count > 0)
					CoreLayoutElement = (ILayoutContainer) elements[0];
			}
		}

		public String Styles
		{
			get { return (_styles); }
			set
			{
				_styles = value;
				// No equality check is made, so assigning the same value still raises OnChanged.
				OnChanged(EventArgs.Empty);
			}
		}

		public bool ShowBorder
		{
			get { return (_showBorder); }
			set
			{
				_showBorder = value;
				OnChanged(EventArgs.Empty);
			}
		}

		#endregion Properties

		public override bool CanAdd(Type o)
		{
			// Interfaces are also matched by simple name through GetInterface, so any type
			// implementing an interface named IGroup or IElement is accepted.
			return (o == typeof (IGroup) || o == typeof (IElement) || (o.GetInterface("IGroup") != null || o.GetInterface("IElement") != null));
		}

		public override bool CanRemove(Nodes.INode childnode)
		{
			// Removal of a child is never vetoed.
			return true;
		}

		public override bool CanRemove(NodeCollection childNodes)
		{
			return true;
		}

		public override object Accept(NodeVisitor visitor, object[] parameters)
		{
			// Double dispatch: the visitor's Group overload is chosen by the static type of this.
			return visitor.Visit(this, parameters);
		}

		public override object ConvertToBackendObject()
		{
			// The cache is flushed before any property is read for the backend object.
			OnFlushCache();

			QuestionnaireQuestion qq = new QuestionnaireQuestion();
			qq.Type = "Group";
			// Parent must be set. The third child of its parent gets SortOrder 2.
			qq.SortOrder = Parent.Children.IndexOf(this);
			qq.Active = true;
			qq.AutoHideQuestion = false;
			qq.Required = false;

			qq.Name = UniqueID;
			qq.Text = Text;

			// imports any legacy ID's that were imported from WinTE
			if (LegacyIds != null)
			{
				// Keys and values go out as two parallel comma-joined lists. Keys {5, 7} with
				// values {"a", "b"} give "5,7" and "a,b", both copied from the same dictionary so
				// their positions line up.
				var keys = new int[LegacyIds.Count];
				LegacyIds.Keys.CopyTo(keys, 0);
				qq.Data.Add("LegacyIdKeys", String.Join(",", keys.Select(i => i.ToString()).ToArray()));
				var values = new string[LegacyIds.Count];
				LegacyIds.Values.CopyTo(values, 0);
				qq.Data.Add("LegacyIdValues", String.Join(",", values));
			}

			GroupCustomProperties customProperties = new GroupCustomProperties {BuildTable = BuildTable, Layout = Layout, ShowBorder = ShowBorder, Styles = Styles};

			// ShowOnlyWhen is written into the custom properties through FillExpression under the
			// names given here.
			FillExpression(ShowOnlyWhen, customProperties, "showonlywhen", "getquestionvalue");

			// Only a group nested inside another group records its parent's UniqueID.
			if (Parent is IGroup)
				customProperties.Group = Parent.UniqueID;

			// Child ids are listed in the order of Children.
			foreach (Nodes.INode child in Children)
				customProperties.GroupInformation.Add(child.Id);

			qq.CustomProperties = customProperties.ToString();

			return (qq);
		}

		public override string GetNodeTypeId()
		{
			return "interview_group";
		}


		#region Node (IOnlineConsulting) Members

		/// <summary>
		/// Get/Set the ID of the object (identifier used for fields and scripts)
		/// Only this property is localized since for project wide uniqueness, the identifierconstraints also holds for other languages.
		/// </summary>
		[Zenleza.OC.OCMS.Localization.LocalizedCategory("BasicData")]
		public override string Id
		{
			get { return base.Id; }
			set
			{
				// The new id is checked before base.Id is assigned.
				if (!Validation.ValidateElementID(value))
					ValidationFailed(ErrorCode.IllegalCharacterInIdentifier, new object[] {});

				base.Id = value;
			}
		}

		public override Nodes.XsltReceiptDisplayType GetXsltReceiptDisplayType()
		{
			return Nodes.XsltReceiptDisplayType.Group;
		}

		/// <summary>
		/// Backend needs some special characters in unique ids.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string ToFriendlyId(string id)
		{
			if (id == null)
				throw new ArgumentNullException("id");

			// Each ":-" becomes "/", for example "grp:-1" becomes "grp/1".
			return id.Replace(":-", "/");
		}

		/// <summary>
		/// Backend needs some special characters in unique ids.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string FromFriendlyId(string id)
		{
			if ((id == null))
				throw new ArgumentNullException("id");

			// This is the inverse of ToFriendlyId: "grp/1" becomes "grp:-1". Any "/" present in
			// the input is also turned into ":-".
			return id.Replace("/", ":-");
		}

		#endregion
	}
}
