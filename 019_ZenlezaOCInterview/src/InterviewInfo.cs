/*
 * Holds a read-only name, text and description for an interview. Only code in the same assembly
 * can construct it, and instances can be serialized.
 */
using System;

namespace Zenleza.OC.Interview
{
	[Serializable]
	public class InterviewInfo
	{
		private string _name;
		private string _text;
		private string _description;
		

		internal InterviewInfo(string name, string text, string description)
		{
			_name = name;
			_text = text;
			_description = description;
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
		}
	}
}
