using System.Windows;

// Themes/Generic.xaml holds the default style of AppUpdateManagerControl.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
