namespace Zenleza.OC.Interview
{
    /// <summary>
    /// This interface must be implemented by the answer for interview/questionnaire answers.
    /// </summary>
    public interface IInterviewAnswer
    {
        string Name { get; }
        string Text { get; }
        string Description { get; }
        string CustomProperties { get; }
    }

    /// <summary>
    /// This interface must be implemented by the question for interview/questionnaire questions.
    /// </summary>
    public interface IInterviewQuestion
    {
        string Name { get; }
        string Text { get; }
        string Description { get; }
        string CustomProperties { get; }
    }

    /// <summary>
    /// This interface must be implemented by the page for interview/questionnaire pages.
    /// </summary>
    public interface IInterviewPage
    {
        string Name { get; }
        string Text { get; }
        string Description { get; }
        string CustomProperties { get; }
    }
}
