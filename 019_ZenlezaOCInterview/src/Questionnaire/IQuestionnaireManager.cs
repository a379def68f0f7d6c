/*
 * Declares lookup of a questionnaire by inner name and optional version, and of its active
 * version.
 */
using System;

namespace Zenleza.OC.Interview.Questionnaire
{    
    public interface IQuestionnaireManager
    {
        Questionnaire GetQuestionnaire(string innerName, Guid? version);
        Guid GetActiveQuestionnaireVersion(string innerName);
    }
}
