/*
 * Factories that create question forms, either fresh or as a copy of a template. A copy is cloned,
 * its Version is raised by one, and it is passed to OnCreatedFromTemplate, which subclasses can
 * override to adjust it.
 */
namespace Telbezo.Data.Forms.Questions;

public abstract class QuestionFormFactoryBase<TForm>: IFormByTemplateFactory where TForm : class, IQuestionForm, new()
{
	public abstract int FormType { get; }

	public virtual bool IsSingle => true;

	public TForm Create()
	{
		return Create(null);
	}

	public TForm Create(TForm? template)
	{
		return Create(template, null);
	}

	public TForm Create(TForm? template, LocalDate? templateDate)
	{
		if (template is null)
		{
			return new TForm();
		}

		var result = (TForm)template.Clone();
		result.Version += 1;
		OnCreatedFromTemplate(template, templateDate, result);
		return result;
	}

	protected virtual void OnCreatedFromTemplate(TForm template, LocalDate? templateDate, TForm result)
	{

	}

	int IFormFactory.FormType => FormType;

	IForm IFormFactory.Create()
	{
		return Create(null);
	}

	IForm IFormByTemplateFactory.Create(IForm template)
	{
		// A template that is not a TForm becomes null here, so a fresh form is returned instead of
		// a copy.
		return Create(template as TForm);
	}

	IForm IFormByTemplateFactory.Create(IForm template, LocalDate templateDate)
	{
		return Create(template as TForm, templateDate);
	}
}

public sealed class QuestionFormFactory<TForm>: QuestionFormFactoryBase<TForm> where TForm : class, IQuestionForm, new()
{
	/// <summary>
	/// Computed once per closed generic type by constructing a throwaway TForm and reading its
	/// FormType.
	/// </summary>
	private static readonly int formType = new TForm().FormType;

	public override int FormType => formType;
}
