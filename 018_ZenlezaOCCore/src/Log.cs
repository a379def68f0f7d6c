/*
 * Writes log messages through the execution context and tags each one with the workflow instance
 * ID given at construction. With no context, Write does nothing.
 */
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Core
{
	public class Log : ILog
	{
		readonly IOcExecutionContext _executionContext;
	    /// <summary>
	    /// May be null, and is passed on unchanged with every message.
	    /// </summary>
	    readonly long? _workflowInstanceId;

		internal Log(long? workflowInstanceId, IOcExecutionContext executionContext)
		{
		    _executionContext = executionContext;
		    _workflowInstanceId = workflowInstanceId;
		}

		public void Write(string type, string message, object itemID)
		{
		    if (_executionContext == null) return;
			_executionContext.WriteLogMessage(type, message, _workflowInstanceId, itemID);
		}
	}
}
