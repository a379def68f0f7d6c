/*
 * Plain holders for interview conclusions. A conclusion has a name, text and description, and an
 * issue adds a list of conclusions that callers fill through Conclusions, since the list itself is
 * handed out.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.Interview.Runtime
{
	internal class InterviewSessionConclusion
	{
		string _name;
		string _text;
		string _description;

		public InterviewSessionConclusion(string name, string text, string description)
		{
			_name = name;
			_text = text;
			_description = description;
		}

		public string Name
		{
			get { return _name; }
		}

		public string Text
		{
			get { return _text; }
		}

		public string Description
		{
			get { return _description; }
		}
	}


	internal class InterviewSessionConclusionIssue
	{
		string _name;
		string _text;
		string _description;
		/// <summary>
		/// Untyped, so any object can be added; it is created with the issue and so is never null.
		/// </summary>
		ArrayList _conclusions = new ArrayList();

		internal InterviewSessionConclusionIssue(string name, string text, string description)
		{
			_name = name;
			_text = text;
			_description = description;
		}

		public string Name
		{
			get { return _name; }
		}

		public string Text
		{
			get { return _text; }
		}

		public string Description
		{
			get { return _description; }
		}

		public IList Conclusions
		{
			get { return _conclusions; }
		}
	}
}
