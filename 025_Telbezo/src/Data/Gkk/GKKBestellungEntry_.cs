/*
 * Adds a Formular accessor to the partial GKKBestellungEntry, and the PropertyChanged attribute
 * gives the class change notification.
 */
using PropertyChanged;

namespace Telbezo.Data.Gkk;

[AddINotifyPropertyChangedInterface]
public sealed partial class GKKBestellungEntry
{
    #region Formular

    /// <summary>
    /// Yields RollstuhlFormular only when FormularCase selects it; every other case gives null.
    /// </summary>
    public object? Formular =>
        FormularCase == FormularOneofCase.RollstuhlFormular
            ? RollstuhlFormular
            // ReSharper disable once RedundantNullableFlowAttribute
            : null;

    #endregion
}
