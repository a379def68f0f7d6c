/*
 * Resolves rule tokens as purpose names within one project and returns whether that purpose is
 * active.
 */
using System;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;


namespace Zenleza.OC.Core
{
	public class PurposeRuleParser : RuleParser
	{

		private readonly IProject _project;


		public PurposeRuleParser(IProject project)
		{
			if (project == null) throw new ArgumentNullException("project");

			_project = project;
		}

		/// <summary>
		/// An unknown name throws MissingPurposeRulePurposeException instead of evaluating to
		/// false; a known name yields Purpose.Active.
		/// </summary>
		protected override bool LookupValue(string token)
		{
			if (token == null) throw new ArgumentNullException("token");

			if (!_project.ProjectPurposes.ContainsKey(token))
			{
				throw new MissingPurposeRulePurposeException(String.Format("The purpose with name '{0}' is not a part of the project '{1}'.", token, _project.Name));
			}

			Purpose purpose = (Purpose)_project.ProjectPurposes[token];
			return purpose.Active;
		}

	}
}
