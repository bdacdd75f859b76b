/*
 * One quiz question: its number and its answer candidates.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct Quiz_Elem_Impl_
    {
        public int iQuizNo;
        public List<int> _kContAnswerCandidate;
    }
}
