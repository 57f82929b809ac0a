namespace Telbezo.Data.Cqrs.Labels;

/// <summary>
/// The label types of the label queries (label_type): 2 the standard task catalogue
/// (CurrentStandardTaskViewModel), 3 the report note labels (category "Label").
/// </summary>
public static class LabelType
{
    public const int Taetigkeit = 2;
    public const int Caption = 3;
}
