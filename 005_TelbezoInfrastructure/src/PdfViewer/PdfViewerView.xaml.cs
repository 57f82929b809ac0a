/*
 * Code-behind for the PDF viewer view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;

namespace Telbezo.Infrastructure.PdfViewer
{
   public partial class PdfViewerView : UserControl
	{
		public PdfViewerView() => InitializeComponent();
	}
}
