/*
 * Fetches weighted items from a pluggable provider and scales their counts for display. A change
 * to the provider, the branch or the semicolon-joined selection restarts a 100 ms one-shot timer,
 * so a burst of changes leads to a single fetch. When the timer fires, the fetch runs on the
 * dispatcher of the thread that created the control. IsBusy stays set while the fetch runs, and
 * the normalized items are published through the read-only CloudItems property. AddItem and Reset
 * change the selection and so start the next fetch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Controls
{
	public class CloudItemsControl : Control
	{
		/// <summary>
		/// Target scale for Normalize: an item whose count equals the reference value becomes
		/// MaxCount.
		/// </summary>
		public const int MaxCount = 100;

		public static readonly DependencyProperty SelectedIdsProperty =
			DependencyProperty.Register("SelectedIds", typeof( string ), typeof( CloudItemsControl ), new PropertyMetadata( null , OnSelectedIdsChanged ) );

		private static readonly DependencyPropertyKey CloudItemsPropertyKey =
			DependencyProperty.RegisterReadOnly(
				"CloudItems",
				typeof( IEnumerable<CloudItem> ),
				typeof( CloudItemsControl ),
				new PropertyMetadata( null ) );

		public static readonly DependencyProperty CloudItemsProperty = CloudItemsPropertyKey.DependencyProperty;

		public static readonly DependencyProperty CloudItemsProviderProperty =
			DependencyProperty.Register("CloudItemsProvider", typeof( ICloudItemsProvider ), typeof( CloudItemsControl ), new PropertyMetadata( null , OnCloudItemsProviderChanged ) );

		private static readonly DependencyPropertyKey IsBusyPropertyKey =
			DependencyProperty.RegisterReadOnly(
				"IsBusy",
				typeof( bool ),
				typeof( CloudItemsControl ),
				new PropertyMetadata( false ) );

		public static readonly DependencyProperty IsBusyProperty = IsBusyPropertyKey.DependencyProperty;

		public static readonly DependencyProperty BranchIdProperty =
			DependencyProperty.Register( nameof( BranchId ), typeof( Uid ), typeof( CloudItemsControl ), new PropertyMetadata( null , OnBranchIdChanged ) );

		/// <summary>
		/// One-shot debounce timer: TriggerFill restarts it, and its Elapsed handler runs the
		/// fetch.
		/// </summary>
		private readonly Timer _fillItemsTimer;
		/// <summary>
		/// Captured in the constructor because the timer raises Elapsed on a pool thread, so the
		/// fetch must be marshalled back here before it touches dependency properties.
		/// </summary>
		private readonly Dispatcher _dispatcher;

		static CloudItemsControl()
		{
			// Makes the theme supply the default template through a style keyed on this type.
			DefaultStyleKeyProperty.OverrideMetadata( typeof( CloudItemsControl ), new FrameworkPropertyMetadata( typeof( CloudItemsControl ) ) );
		}

		public CloudItemsControl()
		{
			_fillItemsTimer = new Timer
			                  {
				                  AutoReset = false,
				                  Interval = 100
			                  };
			_fillItemsTimer.Elapsed += _fillItemsTimer_Elapsed;
			_dispatcher = Dispatcher.CurrentDispatcher;
			Focusable = false;
			IsTabStop = false;
		}

		public string? SelectedIds
		{
			get => (string?) GetValue( SelectedIdsProperty );
			set => SetValue( SelectedIdsProperty , value );
		}

		public IEnumerable<CloudItem>? CloudItems
		{
			get => (IEnumerable<CloudItem>?) GetValue( CloudItemsProperty );
			private set => SetValue( CloudItemsPropertyKey , value );
		}

		public ICloudItemsProvider? CloudItemsProvider
		{
			get => (ICloudItemsProvider?) GetValue( CloudItemsProviderProperty );
			set => SetValue( CloudItemsProviderProperty , value );
		}

		public bool IsBusy
		{
			get => (bool) GetValue( IsBusyProperty );
			// The public setter writes through the private key, so IsBusy is read-only to bindings
			// but settable from code.
			set => SetValue( IsBusyPropertyKey , value );
		}

		public Uid? BranchId
		{
			get => (Uid?) GetValue( BranchIdProperty );
			set => SetValue( BranchIdProperty , value );
		}

		public void AddItem( CloudItem? item )
		{
			// Ignored for null or while a fetch runs. The id is appended with a ';' separator, so
			// "a;b" plus item "c" gives "a;b;c", while an empty or null selection just becomes
			// "c". Setting SelectedIds then restarts the fill timer.
			if( !IsBusy && item != null )
			{
				var selected = SelectedIds;
				if( selected is { Length: > 0 } )
					selected = $"{SelectedIds};{item.ID}";
				else
					selected = item.ID;
				SelectedIds = selected;
			}
		}

		public void Reset()
		{
			// If a selection was set, clearing it fires OnSelectedIdsChanged like any other
			// change, so items are fetched again with a null selection.
			SelectedIds = null;
		}

		protected async Task FillItems()
		{
			// Skipped without a provider or while an earlier fetch is pending. The finally block
			// clears IsBusy even when the provider throws.
			if( CloudItemsProvider != null && !IsBusy )
			{
				IsBusy = true;
				try
				{
					// ToList runs the lazy Normalize iterator once, so later readers of CloudItems
					// get a fixed list instead of rerunning the scaling.
					CloudItems = Normalize( await CloudItemsProvider.GetItemsAsync( SelectedIds , BranchId ) ).ToList();
				}
				finally
				{
					IsBusy = false;
				}
			}
		}

		private void TriggerFill()
		{
			// Stopping before starting resets the countdown, so each change within 100 ms
			// postpones the fetch instead of adding another one.
			_fillItemsTimer.Stop();
			_fillItemsTimer.Start();
		}

		private void _fillItemsTimer_Elapsed( object sender , ElapsedEventArgs e )
		{
			// Invoke runs FillItems on the UI thread and returns once FillItems yields at its
			// first await.
			_dispatcher.Invoke( FillItems );
			_fillItemsTimer.Stop();
		}

		private IEnumerable<CloudItem> Normalize( IEnumerable<CloudItem> items )
		{
			// Null or empty input yields nothing.
			if( items != null && items.Any() )
			{
				var count = items.Count();
				int maxCount;
				// With more than five items the reference is twice the middle of the sorted
				// counts. For counts 1,2,3,4,10,20, skipping 3 leaves 4, so maxCount is 8 and 20
				// scales to 20*100/8 = 250. Up to five items use the largest count, which then
				// maps to exactly MaxCount.
				if( count > 5 )
				{
					var midle = items.Select( x => x.Count ).OrderBy( x => x ).ToList().Skip( count / 2 ).First();
					maxCount = midle * 2;
				}
				else
					maxCount = items.Select( x => x.Count ).Max();
				// Each item is copied rather than changed in place, and integer arithmetic
				// truncates: with maxCount 10, a count of 5 becomes 50 and 3 becomes 30.
				foreach( var item in items )
					yield return new CloudItem
					             {
						             ID = item.ID,
						             Name = item.Name,
						             Group = item.Group,
						             Count = item.Count * MaxCount / maxCount
					             };
			}
		}

		/// <summary>
		/// Each of the three property callbacks only restarts the timer, so the fetch reads the
		/// current values of all three properties.
		/// </summary>
		private static void OnCloudItemsProviderChanged( DependencyObject d , DependencyPropertyChangedEventArgs args )
		{
			if( d is CloudItemsControl c )
				c.TriggerFill();
		}

		private static void OnBranchIdChanged( DependencyObject d , DependencyPropertyChangedEventArgs args )
		{
			if( d is CloudItemsControl c )
				c.TriggerFill();
		}

		private static void OnSelectedIdsChanged( DependencyObject d , DependencyPropertyChangedEventArgs args )
		{
			if( d is CloudItemsControl c )
				c.TriggerFill();
		}
	}
}
