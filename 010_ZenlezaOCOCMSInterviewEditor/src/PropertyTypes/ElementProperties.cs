/*
 * Base for element wrappers. It places Id and Description in the BasicData category with
 * element-specific resource keys and narrows Node to IElement. It also exposes the raw node as
 * Seed to satisfy ISeedNodeProvider.
 */
using System.ComponentModel;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.OCMS.Localization;
using System.Drawing.Design;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public abstract class ElementProperties : ElementAndOptionProperties, ISeedNodeProvider
    {
        #region manage id and description

        [LocalizedName("ID_txt", typeof(ElementProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedDescription("ID_desc", typeof(ElementProperties))]
        public override string Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }

        [LocalizedName("Description_txt", typeof(ElementProperties))]
        [LocalizedCategory("BasicData")]
        [LocalizedDescription("Description_desc", typeof(ElementProperties))]
        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
            }
        }
        #endregion

        /// <summary>
        /// Casts _node to IElement and throws InvalidCastException if the node is not an element.
        /// </summary>
        [Browsable(false)]
        public new IElement Node
        {
            get
            {
                return (IElement) _node;
            }
        }
        /// <summary>
        /// Returns _node without a cast, so seed consumers get the INode itself rather than a
        /// narrowed view.
        /// </summary>
        [Browsable(false)]
        public INode Seed
        {
            get 
            {   
                return _node;
            }
        }


        public ElementProperties(INode node, CommandStack commandStack) : base(node, commandStack) {}

        /// <summary>
        /// Returns true for -1 and every larger value: -1 and 0 pass, -2 fails. It is static and
        /// protected, so derived classes can call it without an instance.
        /// </summary>
        protected static bool validateNumber(int no)
        {
            return no >= -1;
        }
    }
}
