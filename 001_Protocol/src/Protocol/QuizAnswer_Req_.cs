/*
 * An answer request: the quiz's sequence number and the candidate index picked.
 */
namespace Protocol
{
    public struct QuizAnswer_Req_
    {
        public byte _byQuizSeq;
        public byte _byAnswerIndex;

        public QuizAnswer_Req_(byte quizSeq, byte answerIndex)
        {
            _byQuizSeq = quizSeq;
            _byAnswerIndex = answerIndex;
        }
    }
}
