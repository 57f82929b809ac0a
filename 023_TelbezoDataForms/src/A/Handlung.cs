namespace Telbezo.Data.Forms.A;

/// <summary>
/// A Handlung is a description keyed by its phase.
/// </summary>
public sealed partial class Handlung : IKeyedDescription<HandlungsPhase>
{
    HandlungsPhase IKeyedDescription<HandlungsPhase>.Key { get => Phase; set => Phase = value; }

    public string Description { get => Beschreibung; set => Beschreibung = value; }
}
