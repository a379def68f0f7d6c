/*
 * Event data exposing the execution context through a public read-only field assigned once in the
 * constructor.
 */
using System;
namespace Zenleza.OC.Shared.Eventing
{
    public class OCExecutionContextEventArgs : EventArgs
    {
		public readonly IOcExecutionContext Context;

        public OCExecutionContextEventArgs(IOcExecutionContext context)
        {
            this.Context = context;
        }
    }
}
