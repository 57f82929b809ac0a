namespace Telbezo.Data.SubjectValue;

/// <summary>
/// The names of the subject values an ISubjectValueRepository answers (insurer code, insurance
/// number, insurer name).
/// </summary>
public static class SubjectValueRepositoryNames
{
    public const string Sv = nameof(Sv);
    public const string SvNummer = nameof(SvNummer);
    public const string SvName = nameof(SvName);
}
