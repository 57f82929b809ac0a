namespace Telbezo.Data.Forms;

/// <summary>
/// A factory that can start a form from an earlier one (the template): the copy keeps its answers
/// and gets the next version. IsSingle marks forms of which one is kept per subject, so a new report
/// continues the last one instead of starting blank.
/// </summary>
public interface IFormByTemplateFactory : IFormFactory
{
    bool IsSingle { get; }

    IForm Create(IForm template);

    /// <summary>
    /// templateDate is the date of the report the template comes from; factories that keep no
    /// history of earlier versions ignore it.
    /// </summary>
    IForm Create(IForm template, LocalDate templateDate) => Create(template);
}
