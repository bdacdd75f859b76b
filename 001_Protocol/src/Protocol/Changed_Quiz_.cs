/*
 * The quiz state as a whole after a change.
 */
namespace Protocol
{
    public struct Changed_Quiz_
    {
        public QuizInfo_ _kQuizInfo;
    }
}
