using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.InterviewEditor.Services
{
    /// <summary>
    /// The property grid of one questionnaire editor: shows the selected nodes, each through its
    /// property displayable, in the host's properties window.
    /// </summary>
    public class PropertyGridService : IPropertyGridService
    {
        private readonly IServiceContainer _serviceContainer;
        private ICollection _displayedObjects = new object[0];

        public PropertyGridService(IServiceContainer serviceContainer)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException("serviceContainer");
            }
            _serviceContainer = serviceContainer;
        }

        /// <summary>
        /// A node without a property displayable gets one made from this editor's services, so
        /// that its property object is built for the editor's command stack, and so does an
        /// object whose type names its displayable; other objects are shown as they are.
        /// </summary>
        public void SetDisplayedObjects(ICollection list, IList<MultipleItemContainer<string, ToolStripItem[]>> menuList)
        {
            List<object> displayed = new List<object>();
            if (list != null)
            {
                foreach (object item in list)
                {
                    IPropertyDisplayableObject displayableObject = item as IPropertyDisplayableObject;
                    if (displayableObject == null)
                    {
                        displayed.Add(item);
                        continue;
                    }

                    INode node = item as INode;
                    PropertyDisplayableAttribute displayableType =
                        (PropertyDisplayableAttribute)System.Attribute.GetCustomAttribute(item.GetType(), typeof(PropertyDisplayableAttribute));
                    if (displayableObject.PropertyDisplayable == null && node != null)
                    {
                        displayableObject.PropertyDisplayable = new INodePropertyDisplayable(node, _serviceContainer);
                    }
                    else if (displayableObject.PropertyDisplayable == null && displayableType != null)
                    {
                        // A layout element is shown through the displayable its type names: the
                        // properties of its node.
                        displayableObject.PropertyDisplayable =
                            (IPropertyDisplayable)Activator.CreateInstance(displayableType.PropertyDisplayableType, item, _serviceContainer);
                    }
                    displayed.Add(displayableObject.PropertyDisplayable != null ? (object)displayableObject.PropertyDisplayable : item);
                }
            }

            _displayedObjects = displayed;
            OcmsFrameworkFacade.Instance.ShowProperties(displayed, menuList);
        }

        public ICollection GetDisplayedObjects()
        {
            return _displayedObjects;
        }
    }
}
