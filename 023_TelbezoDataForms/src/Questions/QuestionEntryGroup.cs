/*
 * Groups several question entries under one IQuestionEntry and takes its select items from the
 * question group of the first entry.
 */
using Google.Protobuf.WellKnownTypes;
using System;
using System.Linq;

namespace Telbezo.Data.Forms.Questions
{
    public record QuestionEntryGroup(IQuestionAnswerSet qaSet, IQuestionEntry[] Entries) : IQuestionEntry
    {
        public Question Question => new(string.Empty, 0, QuestionType.Text, "");
        /// <summary>
        /// With no matching group, this falls back to an empty option array, so SelectItems is
        /// empty.
        /// </summary>
        public SelectItem[] SelectItems => (GetQuestionGroup()?.GetOptions() ?? System.Array.Empty<object>()).ToSelectItems();

        public QuestionGroup GetQuestionGroup()
        {
            var qgId = Entries.Select(x => x.Question.QuestionGroup).FirstOrDefault();
            return qaSet.QuestionSet.QuestionGroups.Where(x=>x.Id==qgId).FirstOrDefault();
        }
    }


}
