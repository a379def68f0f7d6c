/*
 * Declares how to get extender properties, returned as an untyped object, for a node, for a layout
 * extender element, or for a node within a map, each call taking a CommandStack.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.Design.Interview.Interface.Providers
{
    public interface IExtenderPropertiesProvider
    {
        object GetExtenderProperties(INode node, CommandStack commandStack);

        object GetExtenderProperties(ILayoutExtenderElement layoutExtenderElement , CommandStack commandStack);

        object GetExtenderProperties(IMap map, INode node, CommandStack commandStack);
    }
}
