namespace Telbezo.Data.Care.Signing;

/// <summary>
/// What a user does with a signing schedule (set done, postpone, edit...). The base answers from
/// the schedule; a message that changes a value overrides its getter.
/// </summary>
public class SigningMessage : IDocumentationMessage
{
    public SigningSchedule Schedule { get; set; }

    public virtual LocalDate GetDate() => Schedule?.Date;

    /// <summary>
    /// Null: the message does not change the sign code.
    /// </summary>
    public virtual SignCode? GetSignCode() => null;

    public virtual Cause? GetCause() => Schedule?.Cause;

    public virtual string GetKeyword() => Schedule?.Keyword;
}
