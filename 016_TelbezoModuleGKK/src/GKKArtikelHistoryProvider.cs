namespace Telbezo.Module.GKK;

/// <summary>
/// The "history" source of the order dialog (the articles a client was ordered before); AutofacModule
/// registers it, nothing asks it for articles yet.
/// </summary>
public class GKKArtikelHistoryProvider
{
}
