/*
 * Declares the form model. IForm is a protobuf message with a numeric type and a name, and
 * reference variants add a keyword and a hidden flag, then a reason, an object id and a span. A
 * container carries a form as a type plus serialized bytes, and factories create forms of their
 * FormType. View-model contracts bind a form to a FormContext for editing and aggregation.
 */
using Google.Protobuf;
using Telbezo.Data.Documents;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Forms;

public interface IForm : IMessage
{
    int FormType { get; }
    string Name { get; }

    bool IsEmpty();
}

public interface IFormAsReference : IForm
{
    string Keyword { get; }
    bool IsHidden { get; }
}

public interface IFormAsReference2 : IFormAsReference
{
    Uid ReasonId { get; }
    string ObjectId { get; }
    Span Span { get; }
}

public enum Span
{
    Unspecified = 0,
    Day = 1,
    WhileHospitalStay = 2,
    Admission = 3,
}

public interface IFormWithData
{
    IEnumerable<IDataEntry> GetData(Uid subjectId, Uid subjectTextId, LocalDate date);
}

public interface IFormContainer
{
    int Type { get; }
    ByteString Data { get; }
}

public interface IFormFactory
{
    int FormType { get; }

    IForm Create();
}

public interface IFormTuple
{
    FormContext Context { get; }

    IForm Form { get; }

}

public interface IFormVM
{
    IForm Data { get; }
    Task SetData(FormContext context, IForm form);
    Task InitializeEdit();
    void AfterEdit();

    FormContext Context { get; }
}

public interface IFormVMAgg
{
    bool IsMissing();
    void ApplyAgg(Uid subjectTextId, IFormVMAgg previousVM);
}

#region Fields

public interface IGroupOfFields
{
    string Name { get; }
    IEnumerable<Field> Fields { get; }
}

#endregion // Fields

/// <summary>
/// Redeclares Data with new and the concrete form type, hiding the IForm-typed Data of IFormVM; an
/// implementer supplies both.
/// </summary>
public interface IFormVM<T> : IFormVM where T : IForm
{
    new T Data { get; }
}

public interface IFormVMWithDate
{
    LocalDate Date { get; set; }
}
