/*
 * Marks a property as browsable in the property viewer only while the settings singleton's
 * ShowAllFilestoreProperties flag is set, read afresh on each Browsable access.
 */
using System;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.OCMS.InterviewEditor.Facades;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes {
    [AttributeUsage( AttributeTargets.Property )]
    public class FilestoreAdvancedFeatureAttribute : ConditionalBrowsableAttribute {
        public override bool Browsable {
            get {
                return SettingsFacade.Instance.ShowAllFilestoreProperties;
            }
        }
    }
}
