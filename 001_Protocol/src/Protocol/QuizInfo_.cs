/*
 * The quiz state: its validity time, the total, current and correct counts, and the current
 * question.
 */
namespace Protocol
{
    public struct QuizInfo_
    {
        public DBTIMESTAMP_EX_ _kValidTime;
        public byte _byQuizCount_Total;
        public byte _byQuizCount_Curr;
        public byte _byQuizCount_CorrectAnswer;
        public Quiz_Elem_Impl_ _kCurrQuizElem;
    }
}
