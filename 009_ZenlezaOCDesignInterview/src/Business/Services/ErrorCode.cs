/*
 * Serializable list of validation error codes, grouped by the kind of element they concern as the
 * inline comments show; the later entries follow without a group heading.
 */
using System;
namespace Zenleza.OC.Design.Interview.Business.Services
{
	/// <summary>
	/// No explicit values are given, so members number from zero in order and inserting one shifts
	/// every later code, including stored serialized values.
	/// </summary>
	[Serializable ()]
	public enum ErrorCode
	{
		// general
		IllegalCharacterInIdentifier,

		// textbox
		MaxLengthLessThanEqualZero,

		// checkbox/radio button/dropdown/textarea
		IdentifierMustBeUnique,
		InvalidConditionSyntax,
		InvalidURLSyntax,
		ExpectedRightBracketInCondition,
		MissingLeftBracketInCondition,
		OperatorExpectedInCondition,
		SignPageConversion,
		TooFewAnswers,
		UnsupportedCustomProperty,

		// streamer
		StreamerConversion,
		VariableNameNotSet,
		WidthLessThanEqualZero,

		InValidXmlSyntax,
		InvalidHTMLInsideText,
		InvalidVariableName,
		OwnerIsNotSupportedAsRoleId,
		InvalidChoiceNumberFormat,
		InvalidAdvanceCustomNumberFormat,
		InvalidBackendNumber,
		InvalidDateFormatNumber
	}
}
