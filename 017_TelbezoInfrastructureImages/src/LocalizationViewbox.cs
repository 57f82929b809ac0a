/*
 * Extends a SharpVectors SVG viewbox so that shapes whose ids start with "region_" can be hovered
 * and clicked and one marker group can be moved. Each time a drawing is created, the drawing tree
 * is walked once to index the region geometries and find the group with id "marker_group". Mouse
 * moves highlight the region under the pointer by swapping its brush, and they capture the mouse
 * while any region is highlighted. Mouse downs raise OnRegionClicked with the hit region id, the
 * point and the double-click flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SharpVectors.Converters;
using Telbezo.Common;

namespace Telbezo.Infrastructure.Images
{
	/// <summary>
	/// Region is empty when the point hits no indexed region; P is in DrawingCanvas coordinates.
	/// </summary>
	public class LocalizationRegionEventArgs : EventArgs
	{
		public LocalizationRegionEventArgs( string region, Point p, bool isDoubleClick )
		{
			Region = region;
			P = p;
			IsDoubleClick = isDoubleClick;
		}

		public string Region { get; }

		public Point P { get; }

		public bool IsDoubleClick { get; }
	}

	public class LocalizationViewbox : SvgViewbox
	{
		/// <summary>
		/// Region id to geometry, replaced on every drawing analysis and ordered so that hit tests
		/// check later-drawn shapes first.
		/// </summary>
		private Dictionary<string, GeometryDrawing> _regions = new Dictionary<string, GeometryDrawing>( );
		private DrawingGroup _marker;

		/// <summary>
		/// The highlighted region and its original brush, restored when the highlight moves.
		/// </summary>
		private GeometryDrawing _currentRegion;

		private Brush _oldCurrentRegionBrush;

		public void SetMarker( double x, double y )
		{
			if ( _marker != null )
			{
				var oldTransform = _marker.GetValue( DrawingGroup.TransformProperty ) as MatrixTransform;
				// Keeps the scale and rotation parts of any existing transform and replaces only
				// the offset, using an identity matrix when there is none.
				var newTransform = new MatrixTransform( oldTransform?.Matrix.M11 ?? 1, oldTransform?.Matrix.M12 ?? 0, oldTransform?.Matrix.M21 ?? 0, oldTransform?.Matrix.M22 ?? 1, x, y );
				// An offset of exactly (0,0) hides the marker, so the origin stands for "no
				// position".
				_marker.Opacity = ( newTransform.Matrix.OffsetX != 0 || newTransform.Matrix.OffsetY != 0 ) ? 1 : 0;
				_marker.SetValue( DrawingGroup.TransformProperty, newTransform );
			}
		}

		public Point GetCenterOfRegion( string key )
		{
			if ( _regions.TryGetValue( key, out GeometryDrawing drawing ) )
			{
				// Returns the centre of the drawing bounds, for example a left of 10, width of 20,
				// top of 30 and height of 40 give (20,50); an unknown id gives (0,0).
				return new Point( drawing.Bounds.Left + drawing.Bounds.Width / 2, drawing.Bounds.Top + drawing.Bounds.Height / 2 );
			}
			return default( Point );
		}

		public bool ContainsRegion( string key )
		{
			return _regions.ContainsKey( key );
		}

		public EventHandler<LocalizationRegionEventArgs> OnRegionClicked;

		private string GetId( Drawing drawing )
		{
			return (string)drawing.GetValue( SharpVectors.Runtime.SvgObject.IdProperty );
		}

		private void AnalyseDrawingGroup( DrawingGroup drawingGroup )
		{
			// Ids that start with "region_" but belong to a non-geometry drawing are logged and
			// skipped.
			_regions = new Dictionary<string, GeometryDrawing>( );
			foreach ( Drawing drawing in GetAllDrawings( drawingGroup ) )
			{
				string id = GetId( drawing );
				if ( !string.IsNullOrEmpty( id ) )
				{
					if ( id.StartsWith( "region_" ) )
					{
						if ( drawing is GeometryDrawing geometryDrawing )
						{
							_regions.Add( id, geometryDrawing );
						}
						else
						{
							this.Log( ).Warn( $"{drawing.GetType( ).Name} not implemented!" );
						}
					}
				}
			}
			// Children are rendered in order with later ones on top, so reversing the collected
			// order makes FindRegionForPoint hit the topmost of overlapping regions.
			_regions = _regions.Reverse( ).ToDictionary( x => x.Key, x => x.Value );

			_marker = GetAllDrawingGroups( drawingGroup )
				.Where( x => (string)x.GetValue( SharpVectors.Runtime.SvgObject.IdProperty ) == "marker_group" )
				.FirstOrDefault( );
			// A marker group that has no transform yet is hidden until SetMarker gives it a
			// position.
			if ( _marker != null && _marker.GetValue( DrawingGroup.TransformProperty ) == null )
			{
				_marker.Opacity = 0;
			}
		}

		protected override DrawingGroup CreateDrawing( Stream svgStream, SharpVectors.Renderers.Wpf.WpfDrawingSettings settings )
		{
			var result = base.CreateDrawing( svgStream, settings );
			AnalyseDrawingGroup( result );
			return result;
		}

		protected override void OnMouseDown( MouseButtonEventArgs e )
		{
			var pt = e.GetPosition( DrawingCanvas );

			var key = FindRegionForPoint( pt );
			// The event is raised before the base handler runs, and a click on empty space still
			// raises it with an empty region id.
			OnRegionClicked?.Invoke( this, new LocalizationRegionEventArgs( key, pt, e.ClickCount > 1 ) );
			e.Handled = true;

			base.OnMouseDown( e );
		}

		private string FindRegionForPoint( Point pt )
		{
			foreach ( var region in _regions )
			{
				// Hit testing uses the filled area only, so a point on a stroke outside the fill
				// does not count.
				if ( region.Value.Geometry.FillContains( pt ) )
				{
					return region.Key;
				}
			}
			return string.Empty;
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			Point pt = e.GetPosition( DrawingCanvas );
			SetCurrentRegion( pt );
			e.Handled = true;
			base.OnMouseMove( e );
		}

		private void SetCurrentRegion( Point pt )
		{
			string key = FindRegionForPoint( pt );

			// Staying inside the same region leaves the highlight and capture alone.
			if ( _currentRegion != null && GetId( _currentRegion ) == key )
			{
				return;
			}

			bool capturedMouse = _currentRegion != null;
			ChangeSelectedRegion( key );

			bool hasCursor = _currentRegion != null;

			// The mouse is captured when the pointer goes from no region to a region and released
			// on the reverse change, so the move that leaves the last region is still received;
			// moving between two regions keeps the capture.
			if ( capturedMouse ^ hasCursor )
			{
				if ( capturedMouse )
				{
					ReleaseMouseCapture( );
				}
				else
				{
					CaptureMouse( );
				}
			}
		}

		private void ChangeSelectedRegion( string region )
		{
			if ( _currentRegion != null )
			{
				// The original brush is restored before a new region is highlighted, so only one
				// region is changed at a time.
				_currentRegion.Brush = _oldCurrentRegionBrush;
				_currentRegion = null;
			}

			if ( !string.IsNullOrEmpty( region ) )
			{
				_currentRegion = _regions[ region ];
				_oldCurrentRegionBrush = _currentRegion.Brush;

				Brush highlightBrush;

				SolidColorBrush scBrush = _currentRegion.Brush as SolidColorBrush;
				if ( scBrush != null )
				{
					// Darkens each colour channel to 85 percent and keeps alpha, for example an R
					// of 200 becomes 170.
					const float HighlightFactor = 0.85f;

					highlightBrush = new SolidColorBrush( new Color
					{
						A = scBrush.Color.A,
						B = Convert.ToByte( scBrush.Color.B * HighlightFactor ),
						G = Convert.ToByte( scBrush.Color.G * HighlightFactor ),
						R = Convert.ToByte( scBrush.Color.R * HighlightFactor )
					} );
				}
				else
				{
					// Regions painted with any brush other than a solid colour get a fixed
					// highlight.
					highlightBrush = Brushes.AliceBlue;
				}
				_currentRegion.Brush = highlightBrush;
			}
		}

		/// <summary>
		/// Yields only leaf drawings, depth first, recursing through nested groups.
		/// </summary>
		private IEnumerable<Drawing> GetAllDrawings( DrawingGroup group )
		{
			foreach ( Drawing drawing in group.Children )
			{
				if ( drawing is DrawingGroup dg )
				{
					foreach ( Drawing subDrawing in GetAllDrawings( dg ) )
					{
						yield return subDrawing;
					}
				}
				else
				{
					yield return drawing;
				}
			}
		}

		/// <summary>
		/// Yields every group before its own nested groups, depth first.
		/// </summary>
		private IEnumerable<DrawingGroup> GetAllDrawingGroups( DrawingGroup group )
		{
			foreach ( Drawing drawing in group.Children )
			{
				if ( drawing is DrawingGroup dg )
				{
					yield return dg;

					foreach ( DrawingGroup subDrawing in GetAllDrawingGroups( dg ) )
					{
						yield return subDrawing;
					}
				}
			}
		}
	}
}
