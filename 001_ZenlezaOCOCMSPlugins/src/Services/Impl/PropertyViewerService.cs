/*
 * Exposes, through a shared IPropertyViewerService instance, the property viewer control that
 * ShowPropertiesViewCommand keeps statically.
 */
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.OCMS.Plugins.Commands;

namespace Zenleza.OC.OCMS.Plugins.Services.Impl
{
    public class PropertyViewerService
        : IPropertyViewerService
    {
        public static readonly PropertyViewerService Instance = new PropertyViewerService();

        #region IPropertyViewerService Members

        public PropertyViewerControl PropertyViewer
        {
            get { return ShowPropertiesViewCommand.PropertyViewer; }
        }

        #endregion
    }
}
