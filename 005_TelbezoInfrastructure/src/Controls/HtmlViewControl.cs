/*
 * Shows an HTML string in a WebView2 control: each change of the Html property navigates the view
 * to that markup.
 */
using System.Windows;
using Microsoft.Web.WebView2.Wpf;

namespace Telbezo.Infrastructure.Controls
{
	public class HtmlViewControl : WebView2
	{
		public static readonly DependencyProperty HtmlProperty =
			DependencyProperty.Register( nameof( Html ) , typeof( string ) , typeof( HtmlViewControl ) , new PropertyMetadata( string.Empty , OnHtmlChanged ) );

		public string Html
		{
			get => (string) GetValue( HtmlProperty );
			set => SetValue( HtmlProperty , value );
		}

		private void OnHtmlChanged()
		{
			// While CoreWebView2 is still null, the dispatched lambda awaits EnsureCore before
			// navigating. A null Html shows an empty page.
			if( CoreWebView2 == null )
			{
				Dispatcher.Invoke( async () =>
				                   {
					                   await this.EnsureCore();
					                   NavigateToString( Html ?? string.Empty );
				                   } );
				return;
			}
			NavigateToString( Html ?? string.Empty );
		}

		private static void OnHtmlChanged( DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
			if( d is HtmlViewControl c )
				c.OnHtmlChanged();
		}
	}
}
