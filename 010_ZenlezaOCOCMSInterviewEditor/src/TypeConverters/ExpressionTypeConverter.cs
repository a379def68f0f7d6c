/*
 * String converter that, while converting, checks the string as an expression against the node of
 * the edited property bag and stores the outcome in the descriptor's CompileStatus. The converted
 * value itself comes unchanged from StringConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.OCMS.InterviewEditor.PropertyTypes;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
	/// <summary>
	/// 使字符串被自动转换成表达式
	/// </summary>
	public class ExpressionTypeConverter:StringConverter
    {
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Direct cast, so this path needs a PropertySpecDescriptor in the context, while
            // ConvertTo skips other descriptors.
            PropertySpecDescriptor descriptor = (PropertySpecDescriptor)context.PropertyDescriptor;
            AbstractNodeProperties dataBag = context.Instance as AbstractNodeProperties;
            // Runs the check only for AbstractNodeProperties instances; otherwise CompileStatus
            // keeps its earlier value.
            if (dataBag != null)
            descriptor.CompileStatus = JavaScriptFacade.CheckExpression((string)value, dataBag.Node);

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            PropertySpecDescriptor descriptor = context.PropertyDescriptor as PropertySpecDescriptor;
            if (descriptor != null)
                if (descriptor.CompileStatus == null)
                {
                    AbstractNodeProperties dataBag = context.Instance as AbstractNodeProperties;
                    if (dataBag != null)
                        descriptor.CompileStatus = JavaScriptFacade.CheckExpression((string)value, dataBag.Node);
                }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
