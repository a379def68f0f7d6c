/*
 * Hands out property objects for interview nodes, layout extender elements and maps, building each
 * one lazily and caching it on the object itself. Nodes and layout elements get theirs from one
 * visitor shared by the singleton, which receives the command stack. Maps get a MapProperties
 * built from the map and a node. Once a non-null object is stored, later calls return it
 * unchanged.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Providers;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes {
    public class ExtenderPropertiesFacade : IExtenderPropertiesProvider {
        /// <summary>
        /// The constructor is private, so every caller goes through this one instance and shares
        /// its visitor.
        /// </summary>
        public static readonly ExtenderPropertiesFacade Instance = new ExtenderPropertiesFacade();

        private readonly CreatePropertiesInterviewNodeVisitor visitor;

        private ExtenderPropertiesFacade() {
            visitor = new CreatePropertiesInterviewNodeVisitor();
        }

        public object GetExtenderProperties( INode node, CommandStack commandStack ) {
            if( node == null ) {
                throw new ArgumentNullException( "node" );
            }
            if( commandStack == null ) {
                throw new ArgumentNullException( "commandStack" );
            }

            // A cached object is returned even if commandStack differs from the one used to build
            // it. A null result from the visitor is not cached, so the visitor runs again on the
            // next call.
            if( node.PropertyObject != null ) {
                return node.PropertyObject;
            }

            object propertyObject = node.Accept( visitor, commandStack );
            node.PropertyObject = propertyObject;
            return propertyObject;
        }

        public object GetExtenderProperties( ILayoutExtenderElement layoutExtenderElement, CommandStack commandStack ) {
            if( layoutExtenderElement == null ) {
                throw new ArgumentNullException( "layoutExtenderElement" );
            }
            if( commandStack == null ) {
                throw new ArgumentNullException( "commandStack" );
            }

            if( layoutExtenderElement.ExtenderProperties != null ) {
                return layoutExtenderElement.ExtenderProperties;
            }

            object propertyObject = layoutExtenderElement.Accept( visitor, commandStack );
            layoutExtenderElement.ExtenderProperties = propertyObject;
            return propertyObject;
        }

        /// <summary>
        /// Only map and commandStack are null-checked here. node is passed to MapProperties only
        /// when the map has no Tag yet.
        /// </summary>
        public object GetExtenderProperties( IMap map, INode node, CommandStack commandStack ) {
            if( map == null ) {
                throw new ArgumentNullException( "map" );
            }
            if( commandStack == null ) {
                throw new ArgumentNullException( "commandStack" );
            }

            // Any non-null Tag is returned as it is, whatever its type.
            if( map.Tag != null ) {
                return map.Tag;
            }

            map.Tag = new MapProperties( map, node );
            return map.Tag;
        }
    }
}
