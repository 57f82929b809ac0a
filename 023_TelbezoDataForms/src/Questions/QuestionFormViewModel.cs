/*
 * View model for question forms that exposes the form's keyword and its question entries,
 * rebuilding the entries each time data is set.
 */
namespace Telbezo.Data.Forms.Questions;

public class QuestionFormViewModel : QuestionFormViewModelBase<IQuestionForm>;

public class QuestionFormViewModelBase<TForm> : FormViewModelBase<TForm>, IFormVMWithKeyword, IFormVMWithFormAction, IFormVMWithQuestions where TForm : IQuestionForm
{
	public string Keyword => Data.Keyword;

	public Func<int, Task>? RequestAddForm { get; set; }

	/// <summary>
	/// Stays an empty array until SetData has run.
	/// </summary>
	public IQuestionEntry[] Entries { get; private set; } = [];

	protected override async Task SetData(FormContext context, TForm data)
	{
		await base.SetData(context, data);
		// Entries are built from the data passed in, after the base class has handled it.
		Entries = data.GetQuestionEntries();
	}

	IEnumerable<IQuestionEntry> IFormVMWithQuestions.Entries => Entries;

	IQuestionAnswerSet IFormVMWithQuestions.Data => Data;
}
