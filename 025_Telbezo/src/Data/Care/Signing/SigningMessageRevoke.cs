namespace Telbezo.Data.Care.Signing;

/// <summary>
/// Strikes out the schedule's signed token; it sets no new sign code.
/// </summary>
public class SigningMessageRevoke : SigningMessage
{
}
