using System;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Creates the default layout elements of nodes.
    /// </summary>
    public static class LayoutElementFacade
    {
        /// <summary>
        /// Creates, binds and places the layout elements that the store lists for the node's type,
        /// the core element first, in the first free row of the positioner's container. A type
        /// without a default layout gives an empty collection.
        /// </summary>
        public static LayoutElementCollection CreateDefaultLayout(ILayoutable element, ILayoutPositioner positioner, DefaultLayoutStore defaultLayoutStore)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (defaultLayoutStore == null)
            {
                throw new ArgumentNullException("defaultLayoutStore");
            }
            var result = new LayoutElementCollection();
            InsertTagData[] parts = defaultLayoutStore.GetLayout(element.GetType());
            if (parts == null)
            {
                return result;
            }
            int firstRow = positioner == null ? 0 : positioner.GetLastRow();
            foreach (InsertTagData part in parts)
            {
                Type layoutElementType = typeof(LayoutElementFacade).Assembly.GetType(part.ElementType, true);
                var layoutElement = (ILayoutElement)Activator.CreateInstance(layoutElementType);
                layoutElement.Initialize(element);
                if (positioner != null)
                {
                    positioner.Position(layoutElement, part, firstRow);
                }
                result.Add(layoutElement);
            }
            return result;
        }

        /// <summary>
        /// The full name of the node type whose core layout element has the given type name
        /// (short or full), or null.
        /// </summary>
        public static string LookupILayoutableName(string coreElementName, DefaultLayoutStore defaultLayoutStore)
        {
            if (defaultLayoutStore == null)
            {
                throw new ArgumentNullException("defaultLayoutStore");
            }
            return defaultLayoutStore.LookupILayoutableName(coreElementName);
        }
    }
}
