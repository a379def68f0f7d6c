using System;
using System.Collections;
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers
{
    /// <summary>
    /// Carries the tags dropped on a container, the container and the index they are dropped at.
    /// </summary>
    public class TagEventArgs : EventArgs
    {
        private readonly int _index;
        private readonly IList _tags;
        private readonly ItemContainer _parent;

        public TagEventArgs(int index, IList tags, ItemContainer parent)
        {
            _index = index;
            _tags = tags;
            _parent = parent;
        }

        public int Index
        {
            get { return _index; }
        }

        public IList Tags
        {
            get { return _tags; }
        }

        public ItemContainer Parent
        {
            get { return _parent; }
        }
    }
}
