using Telbezo.Data.Forms.A;

namespace Telbezo.Module.Forms.Wpf.A
{
  /// <summary>
  /// The steps (Handlung) of an Anleitung grouped by their phase: KeyedDescriptionListControl
  /// closed over them, so XAML can place it.
  /// </summary>
  public class HandlungListControl : KeyedDescriptionListControl<Handlung, HandlungsPhase>
  {
  }
}
