/*
 * Chooses a Fluent UI icon and colour for a signing entry. The sign code is checked first, and the
 * cause only when the sign code is none of the signed cases. Each case builds all four regular
 * size variants, and Of keeps the one for the requested size.
 */
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data.Care;

namespace Telbezo.Data.Poco.RazorComponents;

/// <summary>
/// The icon of a signing entry: its sign code when signed (done, not possible, not required,
/// postponed), otherwise its cause (on demand, additional, postponed, planned).
/// </summary>
public static class IconsTd
{
    /// <summary>
    /// Done, DoneBySelf and DoneByOther all give the green checkmark. SignCode.Postpone gives a
    /// warning-coloured ArrowForward, while an unsigned entry with Cause.Postponed gets the same
    /// arrow in neutral, so the colour tells a signed postponement from a pending one. Any cause
    /// not listed falls to the neutral circle.
    /// </summary>
    public static Icon Create(Cause cause, SignCode signCode, IconSize size) => signCode switch
    {
        SignCode.Done or SignCode.DoneBySelf or SignCode.DoneByOther =>
            Of(size, new Icons.Regular.Size16.Checkmark(), new Icons.Regular.Size20.Checkmark(), new Icons.Regular.Size24.Checkmark(), new Icons.Regular.Size32.Checkmark()).WithColor(Color.Success),
        SignCode.NotPossible or SignCode.NotWelcomed =>
            Of(size, new Icons.Regular.Size16.Dismiss(), new Icons.Regular.Size20.Dismiss(), new Icons.Regular.Size24.Dismiss(), new Icons.Regular.Size32.Dismiss()).WithColor(Color.Error),
        SignCode.NotRequired =>
            Of(size, new Icons.Regular.Size16.SubtractCircle(), new Icons.Regular.Size20.SubtractCircle(), new Icons.Regular.Size24.SubtractCircle(), new Icons.Regular.Size32.SubtractCircle()).WithColor(Color.Neutral),
        SignCode.Postpone =>
            Of(size, new Icons.Regular.Size16.ArrowForward(), new Icons.Regular.Size20.ArrowForward(), new Icons.Regular.Size24.ArrowForward(), new Icons.Regular.Size32.ArrowForward()).WithColor(Color.Warning),
        _ => cause switch
        {
            Cause.OnDemand =>
                Of(size, new Icons.Regular.Size16.Question(), new Icons.Regular.Size20.Question(), new Icons.Regular.Size24.Question(), new Icons.Regular.Size32.Question()).WithColor(Color.Accent),
            Cause.Additional or Cause.Assignment =>
                Of(size, new Icons.Regular.Size16.Add(), new Icons.Regular.Size20.Add(), new Icons.Regular.Size24.Add(), new Icons.Regular.Size32.Add()).WithColor(Color.Accent),
            Cause.Postponed =>
                Of(size, new Icons.Regular.Size16.ArrowForward(), new Icons.Regular.Size20.ArrowForward(), new Icons.Regular.Size24.ArrowForward(), new Icons.Regular.Size32.ArrowForward()).WithColor(Color.Neutral),
            _ =>
                Of(size, new Icons.Regular.Size16.Circle(), new Icons.Regular.Size20.Circle(), new Icons.Regular.Size24.Circle(), new Icons.Regular.Size32.Circle()).WithColor(Color.Neutral),
        },
    };

    /// <summary>
    /// Compares IconSize values by order and takes the first variant at least as large: a size at
    /// or below Size16 takes the 16 icon, one between Size20 and Size24 takes the 24 icon, and
    /// anything above Size24 takes the 32 icon.
    /// </summary>
    private static Icon Of(IconSize size, Icon size16, Icon size20, Icon size24, Icon size32) => size switch
    {
        <= IconSize.Size16 => size16,
        <= IconSize.Size20 => size20,
        <= IconSize.Size24 => size24,
        _ => size32,
    };
}
