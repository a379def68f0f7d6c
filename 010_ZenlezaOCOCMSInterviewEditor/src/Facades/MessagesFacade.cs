/*
 * Looks up a message by key in the Messages resource set and fills its numbered placeholders from
 * args with String.Format.
 */
using System;
using System.Resources;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	public sealed class MessagesFacade
	{
		private MessagesFacade() {}

        public static string ResolveMessage(string key, params object[] args)
        {
            string message = ResourceFacade.Instance.GetText("Messages", key);
            return String.Format(message, args);
        }
	}
}
