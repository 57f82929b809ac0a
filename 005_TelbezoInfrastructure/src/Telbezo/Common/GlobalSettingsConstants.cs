//--------------------------------------------------------------------------
namespace Telbezo.Common;
public static class GlobalSettingsConstants
{
  /// <summary>
  /// The key under which current-client view model settings are kept; the stored tab index maps 0
  /// to Bereiche, 1 to my clients and 2 to labels.
  /// </summary>
  public static class CurrentClient
  {
    public const string Key = "CurrentClientViewModelSettings";
    public const string SelectedTabIndexKey = "SelectedTabIndex";
    public const int SelectedTabIndexValue_MyClients = 1;
    public const int SelectedTabIndexValue_Labels = 2;
    public const int SelectedTabIndexValue_Bereiche = 0;
  }
}
