/*
 * Bundles entries as one; Question returns a new empty instance on each access, and
 * GetQuestionGroup finds the group matching the first entry's QuestionGroup.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses
{
    public record QuestionEntryGroup(IQuestionAnswerSet qaSet, IQuestionEntry[] Entries) : IQuestionEntry
    {        
        public Question Question => new();

        public QuestionGroup GetQuestionGroup()
        {
            var qgId = Entries.Select(x =>  x.Question.QuestionGroup).FirstOrDefault();
            return qaSet.QuestionSet.QuestionGroups.Where(x => x.Id == qgId).FirstOrDefault();
        }
    }
}
