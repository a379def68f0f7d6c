using System;
using System.Reflection;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// Describes an element type marked with ElementMetadataAttribute. New instances are made
    /// through the type's (id, name, ILayoutPositioner, DefaultLayoutStore) constructor.
    /// </summary>
    internal class InterviewNodeTypeSpecifier : IInterviewNodeTypeSpecifier
    {
        private static readonly Type[] ConstructorTypes = {typeof (string), typeof (string), typeof (ILayoutPositioner), typeof (DefaultLayoutStore)};

        private readonly Type _type;
        private readonly int _mergeIndex;
        private readonly Shortcut _shortcut;

        public InterviewNodeTypeSpecifier(Type type, ElementMetadataAttribute metadata)
        {
            _type = type;
            _mergeIndex = metadata.MergeIndex;
            _shortcut = metadata.Shortcut;
        }

        /// <summary>
        /// The type name without the "Element" suffix, e.g. "TextBox".
        /// </summary>
        public string Name
        {
            get
            {
                var name = _type.Name;
                return name.EndsWith("Element", StringComparison.Ordinal) ? name.Substring(0, name.Length - "Element".Length) : name;
            }
        }

        public int MergeIndex
        {
            get { return _mergeIndex; }
        }

        public Shortcut Shortcut
        {
            get { return _shortcut; }
        }

        public Type Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Creates an element laid out in the container of the given node: the node itself when it
        /// is a container, else the container it lies in. The id is the name followed by "0";
        /// adding the element makes it unique.
        /// </summary>
        public INode CreateInstance(INode parent, DefaultLayoutStore defaultLayout)
        {
            // As in the layout editor (Actions.Create), a radio button option is made inside a new
            // radio button element, which it brings along when it is added.
            if (typeof (IRadioButtonOption).IsAssignableFrom(_type))
            {
                return QuestionnaireFactory.Instance.LookupElement(typeof (RadioButtonElement).FullName).CreateInstance(parent, defaultLayout).Children[0];
            }

            ILayoutPositioner positioner = null;
            var container = parent as ILayoutableContainer;
            if (container == null && parent != null)
            {
                container = parent.FindContainer();
            }
            if (container != null && container.CoreLayoutElement != null)
            {
                positioner = container.CoreLayoutElement.GetLayoutPositioner();
            }

            var constructor = _type.GetConstructor(ConstructorTypes);
            if (constructor == null)
            {
                throw new InvalidOperationException(_type + " has no (id, name, ILayoutPositioner, DefaultLayoutStore) constructor.");
            }
            try
            {
                return (INode)constructor.Invoke(new object[] {Name + "0", Name, positioner, defaultLayout});
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }
    }
}
