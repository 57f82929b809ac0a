namespace Telbezo.Medi;

/// <summary>
/// A Gda (facility or doctor) as it is configured under Tenants:Facility, Gdas and Application:
/// empty by default and filled by the configuration binder.
/// </summary>
public record Realm() : Gda(string.Empty, string.Empty, string.Empty);
