using System;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// A map from a field of a picker to the element that receives its value.
    /// </summary>
    [Serializable]
    public class SimpleMap : IMap
    {
        private IElement _element;
        private string _field;
        [NonSerialized]
        private object _tag;

        public SimpleMap()
        {
        }

        public SimpleMap(IElement element, string field)
        {
            _element = element;
            _field = field;
        }

        /// <summary>
        /// Copies element and field; the tag stays with the source.
        /// </summary>
        public SimpleMap(IMap copyFrom)
            : this(copyFrom.Element, copyFrom.Field)
        {
        }

        public IElement Element
        {
            get { return _element; }
            set { _element = value; }
        }

        public string Field
        {
            get { return _field; }
            set { _field = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}
