/*
 * Exception that carries one descriptor per plug-in that failed to load, so a caller can report
 * each failure together with its plug-in. No message is passed, so the message is the default one
 * from Exception.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Thrown when one or more plug-ins fail to load.
	/// </summary>
	public class PluginException : Exception
	{
		private readonly PluginExceptionDescriptor[] _descriptors;

		public PluginException(PluginExceptionDescriptor[] exceptionDescriptors)
		{
			this._descriptors = exceptionDescriptors;
		}
		
		[Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
		public virtual IList ExceptionDescriptors
		{
			get { return _descriptors; }
		}
	}
}
