/*
 * View model for a Notfall form that exposes its keyword and, after each SetData call, a snapshot
 * of its question entries grouped by region.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses
{
    public class NotfallViewModel : FormViewModelBase<Notfall>, IFormVMWithKeyword, IFormVMWithQuestions
    {
        public string Keyword => Data.Keyword;
        public QuestionRegion[] Regions { get; private set; } = Array.Empty<QuestionRegion>();

        IEnumerable<QuestionRegion> IFormVMWithQuestions.Regions => Regions;
        IQuestionAnswerSet IFormVMWithQuestions.Data => Data;

        protected override async Task SetData(FormContext context, Notfall data)
        {
            await base.SetData(context, data);            
            // Regions is rebuilt only after the base has stored the data, with one QuestionRegion
            // per region of the question set, in the set's order.
            Regions = ((IQuestionAnswerSet)data).QuestionSet.Regions.Select(
                x => new QuestionRegion(x.Text, data.GetQuestionEntries(x))).ToArray();
        }
    }

    public record QuestionRegion(string Region, IQuestionEntry[] Entries);
}
