using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls.TreeView
{
    /// <summary>
    /// A scrollable panel with a tree of interview nodes (held in the tree nodes' tags) from which
    /// nodes are picked, by selection or, with the Tagged style, by ticking their check boxes.
    /// </summary>
    public class InterviewNodeTreeView : UserControl
    {
        private readonly MultiSelectTreeView _tree = new MultiSelectTreeView();

        public InterviewNodeTreeView()
        {
            _tree.Dock = DockStyle.Fill;
            Controls.Add(_tree);
        }

        public System.Windows.Forms.TreeNodeCollection Nodes
        {
            get { return _tree.Nodes; }
        }

        /// <summary>
        /// The services of the editor whose nodes are shown.
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }

        public TreeViewSelectionStyle SelectionStyle
        {
            get { return _tree.SelectionStyle; }
            set
            {
                _tree.SelectionStyle = value;
                _tree.CheckBoxes = value == TreeViewSelectionStyle.Tagged;
            }
        }

        /// <summary>
        /// Returns the tags of the picked nodes as an array typed by their nearest common base
        /// class, so that it can be read as a sequence of any interface that class implements.
        /// </summary>
        public Array GetSelectedTags()
        {
            List<object> tags = new List<object>();
            if (SelectionStyle == TreeViewSelectionStyle.Tagged)
            {
                CollectCheckedTags(Nodes, tags);
            }
            else
            {
                foreach (System.Windows.Forms.TreeNode node in _tree.SelectedNodes)
                {
                    if (node.Tag != null)
                    {
                        tags.Add(node.Tag);
                    }
                }
            }

            Type commonType = null;
            foreach (object tag in tags)
            {
                Type type = tag.GetType();
                while (commonType != null && !commonType.IsAssignableFrom(type))
                {
                    commonType = commonType.BaseType;
                }
                if (commonType == null)
                {
                    commonType = type;
                }
            }

            Array result = Array.CreateInstance(commonType ?? typeof(object), tags.Count);
            for (int i = 0; i < tags.Count; i++)
            {
                result.SetValue(tags[i], i);
            }
            return result;
        }

        private static void CollectCheckedTags(System.Windows.Forms.TreeNodeCollection nodes, List<object> tags)
        {
            foreach (System.Windows.Forms.TreeNode node in nodes)
            {
                if (node.Checked && node.Tag != null)
                {
                    tags.Add(node.Tag);
                }
                CollectCheckedTags(node.Nodes, tags);
            }
        }
    }
}
