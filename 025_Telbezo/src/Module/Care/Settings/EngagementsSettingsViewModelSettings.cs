namespace Telbezo.Module.Care.Settings;

/// <summary>
/// The keys under which 008 Engagements keeps these settings (protos/module/care/settings.proto):
/// the engagements of all, and "my" engagements (MyEngagementsViewModel), stored apart. Keys are
/// named after the message, as CurrentClientViewModelSettings is.
/// </summary>
public sealed partial class EngagementsSettingsViewModelSettings
{
    public const string Key = nameof(EngagementsSettingsViewModelSettings);

    public const string MySettingsKey = "My" + nameof(EngagementsSettingsViewModelSettings);
}
