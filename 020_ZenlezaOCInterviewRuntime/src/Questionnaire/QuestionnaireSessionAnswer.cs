/*
 * Holds the data of one questionnaire answer: its name, text, description and custom properties,
 * plus three purpose lists. The constructor reads them from a QuestionnaireAnswer, and the
 * properties just return them. QuestionnaireSession uses the display fields when rendering answers
 * and the purpose lists when computing purposes. Any purpose list may be null, which that code
 * checks.
 */
using System;

using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Interview.Runtime.Questionnaire
{
	internal class QuestionnaireSessionAnswer
	{
		readonly string customProperties;
		readonly string description;
		readonly string name;
		readonly string[] purposesToAdd;
		readonly string[] purposesToRemove;
		readonly  string[] purposesToReset;
		readonly string text;

		public QuestionnaireSessionAnswer(QuestionnaireAnswer innerAnswer)
		{
			// A null source answer throws at once, so every field below is set from a non-null
			// answer.
			if (innerAnswer == null)
				throw new ArgumentNullException("innerAnswer");

			description = innerAnswer.Description;
			name = innerAnswer.Name;
			text = innerAnswer.Text;
			customProperties = innerAnswer.CustomProperties;
			purposesToAdd = innerAnswer.PurposesToAddArray;
			purposesToRemove = innerAnswer.PurposesToRemoveArray;
			purposesToReset = innerAnswer.PurposesToResetArray;
		}

		public string Description
		{
			get	{ return description; }
		}

		public string Name
		{
			get	{ return name; }
		}

		public string Text
		{
			get	{ return text; }
		}

		public string CustomProperties
		{
			get { return customProperties; }
		}

		public string[] PurposesToAdd
		{
			get { return purposesToAdd; }
		}

		public string[] PurposesToRemove
		{
			get { return purposesToRemove; }
		}

		public string[] PurposesToReset
		{
			get { return purposesToReset; }
		}
	}
}
