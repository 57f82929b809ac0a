/*
 * Edits a location value by letting the user pick a region on an SVG picture, choose a region by
 * name, or enter a detail text. When the template is applied and when the chosen template changes,
 * LoadSvg renders the SVG for the current Localization into the viewbox part and rebuilds the
 * region name list from the same markup. Clicks coming back from the viewbox, region names picked
 * in a list, and detail edits each replace Localization with a new instance. The Localization
 * change callback then moves the marker and writes the name and detail back into SelectedRegion
 * and Detail. Each handler that receives its own write-back checks for equal values and returns,
 * so the loop stops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Telbezo.Common.Data.Documents.LocalizationTemplates;
using Telbezo.Data.Documents;
using Localization = Telbezo.Data.Documents.Localization;

namespace Telbezo.Infrastructure.Images
{
	/// <summary>
	/// Looks are supplied by the default style for this type, whose template must contain a
	/// LocalizationViewbox named "svg".
	/// </summary>
	public class LocalizationControl : Control
	{
		static LocalizationControl( )
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata( typeof( LocalizationControl ), new FrameworkPropertyMetadata( typeof( LocalizationControl ) ) );
		}

		/// <summary>
		/// Bound two-way; changing it only moves the marker and syncs SelectedRegion and Detail,
		/// and does not reload the SVG.
		/// </summary>
		public static readonly DependencyProperty LocalizationProperty = DependencyProperty.Register(
			nameof( Localization ), typeof( Localization ), typeof( LocalizationControl ), new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnLocalizationChanged ) );

		public Localization Localization
		{
			get { return (Localization)GetValue( LocalizationProperty ); }
			set { SetValue( LocalizationProperty, value ); }
		}

		/// <summary>
		/// Read-only to callers; set only by LoadSvg.
		/// </summary>
		private static readonly DependencyPropertyKey LocalizationNamePropertyKey = DependencyProperty.RegisterReadOnly(
			nameof( LocalizationName ), typeof( string ), typeof( LocalizationControl ), new PropertyMetadata( null ) );

		public static readonly DependencyProperty LocalizationNameProperty = LocalizationNamePropertyKey.DependencyProperty;

		public string LocalizationName
		{
			get { return (string)GetValue( LocalizationNameProperty ); }
			private set { SetValue( LocalizationNamePropertyKey, value ); }
		}

		/// <summary>
		/// Defaults to LocalizationTemplate.None; a change to a value different from the current
		/// Localization's template starts a fresh Localization.
		/// </summary>
		public static readonly DependencyProperty SelectedLocalizationTemplateProperty = DependencyProperty.Register(
			nameof( SelectedLocalizationTemplate ), typeof( LocalizationTemplate ), typeof( LocalizationControl ), new FrameworkPropertyMetadata( LocalizationTemplate.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedLocalizationTemplatePropertyChanged ) );

		public LocalizationTemplate SelectedLocalizationTemplate
		{
			get { return (LocalizationTemplate)GetValue( SelectedLocalizationTemplateProperty ); }
			set { SetValue( SelectedLocalizationTemplateProperty, value ); }
		}

		public static readonly DependencyProperty LocalizationTemplatesProperty = DependencyProperty.Register( "LocalizationTemplates", typeof( IEnumerable<LocalizationTemplate> ), typeof( LocalizationControl ), new PropertyMetadata( null ) );

		public IEnumerable<LocalizationTemplate> LocalizationTemplates
		{
			get { return (IEnumerable<LocalizationTemplate>)GetValue( LocalizationTemplatesProperty ); }
			set { SetValue( LocalizationTemplatesProperty, value ); }
		}

		/// <summary>
		/// Sorted display names of the regions found in the loaded SVG, rebuilt by FillRegions.
		/// </summary>
		private static readonly DependencyPropertyKey RegionsPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof( Regions ), typeof( string[] ), typeof( LocalizationControl ), new PropertyMetadata( null ) );

		public static readonly DependencyProperty RegionsProperty = RegionsPropertyKey.DependencyProperty;

		public string[] Regions
		{
			get { return (string[])GetValue( RegionsProperty ); }
			private set { SetValue( RegionsPropertyKey, value ); }
		}

		/// <summary>
		/// Holds a display name from Regions, not a region id; an empty value clears the
		/// Localization.
		/// </summary>
		public static readonly DependencyProperty SelectedRegionProperty = DependencyProperty.Register(
			nameof( SelectedRegion ), typeof( string ), typeof( LocalizationControl ), new FrameworkPropertyMetadata( string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedRegionChanged ) );

		public string SelectedRegion
		{
			get { return (string)GetValue( SelectedRegionProperty ); }
			set { SetValue( SelectedRegionProperty, value ); }
		}

		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
			nameof( Label ), typeof( string ), typeof( LocalizationControl ), new PropertyMetadata( string.Empty ) );

		public string Label
		{
			get { return (string)GetValue( LabelProperty ); }
			set { SetValue( LabelProperty, value ); }
		}

		public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
			nameof( IsOpen ), typeof( bool ), typeof( LocalizationControl ), new FrameworkPropertyMetadata( false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault ) );

		public bool IsOpen
		{
			get { return (bool)GetValue( IsOpenProperty ); }
			set { SetValue( IsOpenProperty, value ); }
		}

		/// <summary>
		/// Edits to this text are copied into a new Localization by OnDetailChanged.
		/// </summary>
		public static readonly DependencyProperty DetailProperty = DependencyProperty.Register(
			nameof( Detail ), typeof( string ), typeof( LocalizationControl ), new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDetailChanged ) );

		public string Detail
		{
			get { return (string)GetValue( DetailProperty ); }
			set { SetValue( DetailProperty, value ); }
		}

		/// <summary>
		/// Maps each region id in the SVG markup to its display name; the lookup runs both ways, id
		/// to name for clicks and name to id for list selection.
		/// </summary>
		private Dictionary<string, string> _templateRegions = new Dictionary<string, string>( );

		private LocalizationViewbox _svgViewBox;

		public override void OnApplyTemplate( )
		{
			base.OnApplyTemplate( );

			// The template part must exist, because the handler is attached on the next line
			// without a null check.
			_svgViewBox = Template.FindName( "svg", this ) as LocalizationViewbox;
			_svgViewBox.OnRegionClicked += OnRegionClicked;
			LoadSvg( );
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			// Enter closes the open control and marks the key handled; other keys pass through
			// unchanged.
			if ( IsOpen && e.Key == Key.Enter )
			{
				IsOpen = false;
				e.Handled = true;
			}
			base.OnKeyDown( e );
		}

		private void OnRegionClicked( object sender, LocalizationRegionEventArgs e )
		{
			// Click coordinates are truncated to int, for example 12.7 becomes 12.
			Localization localization = new Localization( Localization )
			{
				X = (int)e.P.X,
				Y = (int)e.P.Y
			};
			// A click outside every region arrives with an empty id that is not in the map, so the
			// marker moves and the previous name is kept.
			if ( _templateRegions.TryGetValue( e.Region, out string region ) )
			{
				localization.Name = region;
			}
			Localization = localization;

			// A double click both records the point and closes the control.
			if ( e.IsDoubleClick )
			{
				IsOpen = false;
			}
		}

		private void LoadSvg( )
		{
			string svg = string.Empty;
			// Before the template is applied there is no viewbox, so nothing is loaded.
			if ( _svgViewBox != null )
			{
				if ( Localization != null )
				{
					svg = new LocalizationSvgProvider( ).Get( Localization, true );
					using var stream = new MemoryStream( System.Text.Encoding.UTF8.GetBytes( svg ) );
					_svgViewBox.Load( stream, true, false );
				}
				else
				{
					_svgViewBox.StreamSource = null;
				}
				// The region list is rebuilt from the same markup that was loaded, or emptied when
				// there is no Localization.
				FillRegions( svg );

				LocalizationName = Localization?.Name ?? string.Empty;
				// Setting the template to the value already in Localization fires the template
				// callback, which sees equal templates and does nothing.
				SelectedLocalizationTemplate = Localization?.Template ?? LocalizationTemplate.None;
				_svgViewBox.SetMarker( Localization?.X ?? 0, Localization?.Y ?? 0 );
			}
		}

		private void FillRegions( string svg )
		{
			// Starts from an empty map, so a reload never keeps ids from the previous SVG.
			_templateRegions.Clear( );
			if ( !string.IsNullOrEmpty( svg ) )
			{
				var doc = XDocument.Parse( svg );
				// Every element at any depth whose id starts with "region_" is taken; a repeated
				// id would make Add throw.
				var regions = doc.Root.Descendants( ).Where( x => x.Attribute( "id" )?.Value?.StartsWith( "region_" ) == true );
				foreach ( XElement regionElement in regions )
				{
					string region = regionElement.Attribute( "id" ).Value;
					string name = regionElement.Descendants( XName.Get( "title", "http://www.w3.org/2000/svg" ) ).Select( x => x.Value ).FirstOrDefault( );
					// The name is the first SVG title element inside the region, falling back to
					// the id. A star is appended when the viewbox has no fillable geometry with
					// that id, so "region_a" with no title and no geometry is listed as
					// "region_a*".
					name = ( string.IsNullOrEmpty( name ) ? region : name ) + ( _svgViewBox.ContainsRegion( region ) ? "" : "*" );
					_templateRegions.Add( region, name );
				}
			}
			// Sorted with the default string comparer; duplicate display names stay as separate
			// entries.
			Regions = _templateRegions.Select( x => x.Value ).OrderBy( x => x ).ToArray( );
		}

		private static void OnLocalizationChanged( DependencyObject d, DependencyPropertyChangedEventArgs args )
		{
			if ( d is LocalizationControl localizationControl )
			{
				// When Localization is null the marker goes to (0,0), which SetMarker hides, and
				// name and detail become empty.
				localizationControl._svgViewBox?.SetMarker( localizationControl.Localization?.X ?? 0, localizationControl.Localization?.Y ?? 0 );
				localizationControl.SelectedRegion = localizationControl.Localization?.Name ?? string.Empty;
				localizationControl.Detail = localizationControl.Localization?.Detail ?? string.Empty;
			}
		}

		private void OnSelectedLocalizationTemplatePropertyChanged( )
		{
			if ( Localization != null &&
				SelectedLocalizationTemplate != Localization.Template )
			{
				// A new template discards the old position, name and detail; X and Y of 0 also
				// hide the marker.
				Localization = new Localization( )
				{
					X = 0,
					Y = 0,
					Name = string.Empty,
					Template = SelectedLocalizationTemplate
				};
				LoadSvg( );
			}
		}

		private void OnSelectedRegionChanged( )
		{
			// Clearing the selection replaces Localization with a blank instance rather than null.
			if ( string.IsNullOrEmpty( SelectedRegion ) )
			{
				Localization = new Localization( );
				return;
			}
			// Returns here when the value was written back by OnLocalizationChanged, which stops
			// the round trip.
			if ( Localization?.Name == SelectedRegion )
			{
				return;
			}
			// Display names are matched case-insensitively, and when several match only the first
			// id is used.
			string region = _templateRegions
				.Where( x => string.Equals( x.Value, SelectedRegion, StringComparison.OrdinalIgnoreCase ) )
				.Select( x => x.Key )
				.FirstOrDefault( );
			if ( !string.IsNullOrEmpty( region ) )
			{
				Localization localization = Localization != null ? new Localization( Localization ) : new Localization( );
				// The marker is placed at the centre of the region's bounds.
				var center = _svgViewBox.GetCenterOfRegion( region );

				localization.X = (int)center.X;
				localization.Y = (int)center.Y;
				// The stored name is the map's spelling of the display name, including any
				// trailing star.
				localization.Name = _templateRegions[ region ];
				Localization = localization;
			}
			else
			{
				// A name with no matching region is kept as typed, with the position left at its
				// defaults.
				Localization = new Localization
				{
					Name = SelectedRegion
				};
			}
			// Writes back the stored name, so a case-differing selection ends up with the map's
			// spelling.
			SelectedRegion = Localization?.Name ?? string.Empty;
		}

		private void OnDetailChanged( )
		{
			// Null and empty count as equal here, which avoids replacing Localization when only
			// null turns into empty.
			if ( ( Localization?.Detail ?? string.Empty ) == ( Detail ?? string.Empty ) )
			{
				return;
			}
			// A new instance is assigned instead of changing the bound one, so the change passes
			// through the property system and its callback.
			Localization localization = new Localization( Localization );
			localization.Detail = Detail ?? string.Empty;
			Localization = localization;
		}

		private static void OnSelectedLocalizationTemplatePropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs args )
		{
			if ( d is LocalizationControl localizationControl )
			{
				localizationControl.OnSelectedLocalizationTemplatePropertyChanged( );
			}
		}

		private static void OnSelectedRegionChanged( DependencyObject d, DependencyPropertyChangedEventArgs args )
		{
			if ( d is LocalizationControl localizationControl )
			{
				localizationControl.OnSelectedRegionChanged( );
			}
		}

		private static void OnDetailChanged( DependencyObject d, DependencyPropertyChangedEventArgs args )
		{
			if ( d is LocalizationControl localizationControl )
			{
				localizationControl.OnDetailChanged( );
			}
		}
	}
}
