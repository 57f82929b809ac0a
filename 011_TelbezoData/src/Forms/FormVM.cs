/*
 * Declares optional form and view-model capabilities: document references resolved in a
 * FormContext, an obsolete HTML property, keyword and report-text display, and a factory that
 * builds view models from a form or from a stored container, the latter also returning the form it
 * read.
 */
using System.Collections.Immutable;
using Telbezo.Data.Documents;

namespace Telbezo.Data.Forms;

public interface IFormWithDocuments
{
    IEnumerable<KeyValuePair<string, DocumentRef>> GetDocumentRefs(FormContext formContext);
}

[Obsolete]
public interface IFormWithHtml
{
    string Html { get; set; }
}

public interface IFormVMFactory
{
    Task<(IFormVM, IForm)> Create(FormContext context, IFormContainer formData);
    Task<IFormVM> Create(FormContext context, IForm formTuple);
}

public interface IFormVMWithKeyword
{ 
    string Keyword { get; }
}

public interface IFormVMWithReportTextLabel
{
    bool ShowReportText { get; }
    string ReportTextLabel { get; }
}
