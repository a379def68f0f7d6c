/*
 * Enumerates question kinds; only one member, with the value 1, is declared.
 */
namespace Zenleza.OC.Interview.Questionnaire
{
    public enum QuestionType
    {
        Symbolic = 1
    }
}
