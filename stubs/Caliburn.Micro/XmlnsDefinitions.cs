// Stand-in for Caliburn.Micro (WPF part): the XAML namespaces the views use for cal:Message, cal:View.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
[assembly: XmlnsDefinition("http://caliburnmicro.com", "Caliburn.Micro")]
