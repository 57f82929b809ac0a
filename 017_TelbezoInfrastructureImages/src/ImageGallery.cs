/*
 * Shows a thumbnail entry for each document ref in a bindable sequence and fetches the images
 * through a query engine. Setting Engine or DocumentRefs, or a change in an observable
 * DocumentRefs source, runs SetEntries. SetEntries drops entries whose ref is gone and inserts
 * placeholders for new refs at their position. SetImages then sends one image query per new ref
 * and fills each entry as its result arrives. Per-entry commands take the entry's Uid as parameter
 * and resize, rotate or reorder by writing into the caller's DocumentRef objects. Entries is kept
 * in the same order as DocumentRefs, and the reordering code relies on that.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MahApps.Metro.IconPacks;

using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;


using static Telbezo.Common.LoggingExtensions;

namespace Telbezo.Infrastructure.Images;

public class ImageGallery : ContentControl
{
	/// <summary>
	/// A change reruns SetEntries; while Engine is null, SetEntries treats the refs as empty and
	/// removes every entry.
	/// </summary>
	public static readonly DependencyProperty EngineProperty = DependencyProperty.Register(
		nameof(Engine),
		typeof(ICmdQryEngine),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: null, (d, _) => (d as ImageGallery)?.SetEntries())
	);

	/// <summary>
	/// The change callback moves the CollectionChanged subscription from the old source to the new
	/// one and rebuilds Entries.
	/// </summary>
	public static readonly DependencyProperty DocumentRefsProperty = DependencyProperty.Register(
		nameof(DocumentRefs),
		typeof(IEnumerable<DocumentRef>),
		typeof(ImageGallery),
		new FrameworkPropertyMetadata(
			null,
			FrameworkPropertyMetadataOptions.None,
			new PropertyChangedCallback(OnDocumentRefsPropertyChanged)
		)
	);

	/// <summary>
	/// Base thumbnail size. It is read only when an image result arrives (entry size = Size ×
	/// factor), so a later change leaves existing entries as they are.
	/// </summary>
	public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
		nameof(Size),
		typeof(double),
		typeof(ImageGallery),
		new PropertyMetadata(100.0)
	);

	/// <summary>
	/// Read-only to callers; only the constructor assigns the collection, and afterwards items are
	/// only cleared, inserted, removed or swapped.
	/// </summary>
	private static readonly DependencyPropertyKey EntriesPropertyKey
		= DependencyProperty.RegisterReadOnly(
			nameof(Entries),
			typeof(ObservableCollection<ImageGalleryEntry>),
			typeof(ImageGallery),
			new PropertyMetadata(defaultValue: null)
		);

	public static readonly DependencyProperty EntriesProperty = EntriesPropertyKey.DependencyProperty;

	public static readonly DependencyProperty Command1Property = DependencyProperty.Register(
		nameof(Command1),
		typeof(ICommand),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: null)
	);

	public static readonly DependencyProperty Command1IconProperty = DependencyProperty.Register(
		nameof(Command1Icon),
		typeof(PackIconMaterialKind),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: default(PackIconMaterialKind))
	);

	public static readonly DependencyProperty Command1ToolTipProperty = DependencyProperty.Register(
		nameof(Command1ToolTip),
		typeof(string),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: "")
	);

	public static readonly DependencyProperty Command2ToolTipProperty = DependencyProperty.Register(
		nameof(Command2ToolTip),
		typeof(string),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: string.Empty)
	);

	public static readonly DependencyProperty Command2Property = DependencyProperty.Register(
		nameof(Command2),
		typeof(ICommand),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: null)
	);

	public static readonly DependencyProperty Command2IconProperty = DependencyProperty.Register(
		nameof(Command2Icon),
		typeof(PackIconMaterialKind),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: default(PackIconMaterialKind))
	);

	public static readonly DependencyProperty CanSpecifySizeProperty = DependencyProperty.Register(
		nameof(CanSpecifySize),
		typeof(bool),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: false)
	);

	private static readonly DependencyPropertyKey IncSizeCommandPropertyKey =
		DependencyProperty.RegisterReadOnly(
			nameof(IncSizeCommand),
			typeof(ICommand),
			typeof(ImageGallery),
			new PropertyMetadata(defaultValue: null)
		);

	public static readonly DependencyProperty IncSizeCommandProperty = IncSizeCommandPropertyKey.DependencyProperty;

	private static readonly DependencyPropertyKey DecSizeCommandPropertyKey =
		DependencyProperty.RegisterReadOnly(
			nameof(DecSizeCommand),
			typeof(ICommand),
			typeof(ImageGallery),
			new PropertyMetadata(defaultValue: null)
		);

	public static readonly DependencyProperty DecSizeCommandProperty = DecSizeCommandPropertyKey.DependencyProperty;

	private static readonly DependencyPropertyKey RotateClockCommandPropertyKey
		= DependencyProperty.RegisterReadOnly(
			nameof(RotateClockCommand),
			typeof(ICommand),
			typeof(ImageGallery),
			new PropertyMetadata(defaultValue: null)
		);

	public static readonly DependencyProperty RotateClockCommandProperty = RotateClockCommandPropertyKey.DependencyProperty;

	public static readonly DependencyProperty CanRotateProperty = DependencyProperty.Register(
		nameof(CanRotate),
		typeof(bool),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: false)
	);

	private static readonly DependencyPropertyKey MoveLeftCommandPropertyKey =
		DependencyProperty.RegisterReadOnly(
			nameof(MoveLeftCommand),
			typeof(ICommand),
			typeof(ImageGallery),
			new PropertyMetadata(defaultValue: null)
		);

	public static readonly DependencyProperty MoveLeftCommandProperty = MoveLeftCommandPropertyKey.DependencyProperty;

	private static readonly DependencyPropertyKey MoveRightCommandPropertyKey =
		DependencyProperty.RegisterReadOnly(
			nameof(MoveRightCommand),
			typeof(ICommand),
			typeof(ImageGallery),
			new PropertyMetadata(defaultValue: null)
		);

	public static readonly DependencyProperty MoveRightCommandProperty = MoveRightCommandPropertyKey.DependencyProperty;

	public static readonly DependencyProperty CanMoveProperty = DependencyProperty.Register(
		nameof(CanMove),
		typeof(bool),
		typeof(ImageGallery),
		new PropertyMetadata(defaultValue: false)
	);

	/// <summary>
	/// Kept as RelayCommand, not ICommand, so ChangeSize can call OnCanExecuteChanged on the size
	/// commands.
	/// </summary>
	private readonly RelayCommand _incSizeCommand;
	private readonly RelayCommand _decSizeCommand;
	private readonly RelayCommand _rotateClockCommand;
	private readonly RelayCommand _moveLeftCommand;
	private readonly RelayCommand _moveRightCommand;

	static ImageGallery()
	{
		// Points the control at its default style, which supplies the template that presents
		// Entries and the commands.
		DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageGallery), new FrameworkPropertyMetadata(typeof(ImageGallery)));
	}

	public IEnumerable<DocumentRef> DocumentRefs
	{
		get => (IEnumerable<DocumentRef>)GetValue(DocumentRefsProperty);
		set => SetValue(DocumentRefsProperty, value);
	}

	public ICmdQryEngine Engine
	{
		get => (ICmdQryEngine)GetValue(EngineProperty);
		set => SetValue(EngineProperty, value);
	}

	public ICommand Command1
	{
		get => (ICommand)GetValue(Command1Property);
		set => SetValue(Command1Property, value);
	}

	public PackIconMaterialKind Command1Icon
	{
		get => (PackIconMaterialKind)GetValue(Command1IconProperty);
		set => SetValue(Command1IconProperty, value);
	}

	public ICommand Command2
	{
		get => (ICommand)GetValue(Command2Property);
		set => SetValue(Command2Property, value);
	}

	public PackIconMaterialKind Command2Icon
	{
		get => (PackIconMaterialKind)GetValue(Command2IconProperty);
		set => SetValue(Command2IconProperty, value);
	}

	public string Command1ToolTip
	{
		get => (string)GetValue(Command1ToolTipProperty);
		set => SetValue(Command1ToolTipProperty, value);
	}

	public string Command2ToolTip
	{
		get => (string)GetValue(Command2ToolTipProperty);
		set => SetValue(Command2ToolTipProperty, value);
	}

	public double Size
	{
		get => (double)GetValue(SizeProperty);
		set => SetValue(SizeProperty, value);
	}

	public ObservableCollection<ImageGalleryEntry> Entries
	{
		get => (ObservableCollection<ImageGalleryEntry>)GetValue(EntriesProperty);
		private set => SetValue(EntriesPropertyKey, value);
	}

	public bool CanSpecifySize
	{
		get => (bool)GetValue(CanSpecifySizeProperty);
		set => SetValue(CanSpecifySizeProperty, value);
	}

	public ICommand IncSizeCommand
	{
		get => (ICommand)GetValue(IncSizeCommandProperty);
		private set => SetValue(IncSizeCommandPropertyKey, value);
	}

	public ICommand DecSizeCommand
	{
		get => (ICommand)GetValue(DecSizeCommandProperty);
		private set => SetValue(DecSizeCommandPropertyKey, value);
	}

	public bool CanRotate
	{
		get => (bool)GetValue(CanRotateProperty);
		set => SetValue(CanRotateProperty, value);
	}

	public bool CanMove
	{
		get => (bool)GetValue(CanMoveProperty);
		set => SetValue(CanMoveProperty, value);
	}

	public ICommand RotateClockCommand
	{
		get => (ICommand)GetValue(RotateClockCommandProperty);
		private set => SetValue(RotateClockCommandPropertyKey, value);
	}

	public ICommand MoveLeftCommand
	{
		get => (ICommand)GetValue(MoveLeftCommandProperty);
		private set => SetValue(MoveLeftCommandPropertyKey, value);
	}

	public ICommand MoveRightCommand
	{
		get => (ICommand)GetValue(MoveRightCommandProperty);
		private set => SetValue(MoveRightCommandPropertyKey, value);
	}

	public ImageGallery()
	{
		Entries = [];

		// Command1 and Command2 start as one shared placeholder command that can never execute,
		// until a caller sets real ones.
		Command1 = new RelayCommand(_ => { }, _ => false);
		Command2 = Command1;

		// Each command's parameter is an entry Id; `as Uid` turns any other parameter into null.
		// The Can* checks reject null or empty ids, and each is also gated by its Can* property
		// (CanSpecifySize, CanRotate, CanMove).
		_incSizeCommand = new RelayCommand(id => ChangeSize(id as Uid, true),
			id => CanSpecifySize && CanChangeSize(id as Uid, true));
		_decSizeCommand = new RelayCommand(id => ChangeSize(id as Uid, false),
			id => CanSpecifySize && CanChangeSize(id as Uid, false));
		_rotateClockCommand = new RelayCommand(id => RotateClockwise(id as Uid),
			id => CanRotate && CanRotateClockwise(id as Uid));
		_moveLeftCommand = new RelayCommand(id => MoveLeft(id as Uid),
			id => CanMove && CanMoveLeft(id as Uid));
		_moveRightCommand = new RelayCommand(id => MoveRight(id as Uid),
			id => CanMove && CanMoveRight(id as Uid));

		IncSizeCommand = _incSizeCommand;
		DecSizeCommand = _decSizeCommand;
		RotateClockCommand = _rotateClockCommand;
		MoveLeftCommand = _moveLeftCommand;
		MoveRightCommand = _moveRightCommand;
	}

	public override void OnApplyTemplate()
	{
		base.OnApplyTemplate();
	}

	private static void OnDocumentRefsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
	{
		if (d is ImageGallery gallery)
		{
			if (args.OldValue is INotifyCollectionChanged oldSource)
				oldSource.CollectionChanged -= gallery.IdsCollectionChanged;

			if (args.NewValue is INotifyCollectionChanged newSource)
				newSource.CollectionChanged += gallery.IdsCollectionChanged;

			// Clearing first means every ref in the new sequence is queried again, even when its
			// id matches an entry that was already shown.
			gallery.Entries.Clear();
			gallery.SetEntries();
		}
	}

	private void IdsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		SetEntries();
	}

	/// <summary>
	/// Reconciles Entries with DocumentRefs and fetches images only for new refs. Example: entries
	/// [A,B,C] and refs [B,D]. A and C are removed, leaving [B]. D is new, GetIndexOf(D) = 1, so it
	/// is inserted at 1, giving [B,D], and only D is queried.
	/// </summary>
	private async void SetEntries()
	{
		var docRefs = DocumentRefs is not null && Engine is not null ? DocumentRefs : [];

		foreach (var p in Entries
			.Where(x => !docRefs.Where(xx => xx.DocumentId == x.Id).Any())
			.ToArray()
		)
			Entries.Remove(p);

		var existing = Entries.Select(x => x.Id).ToArray();
		// Materialized so that the insert loop and SetImages, including its First() lookups, all
		// work on the same fixed set of new refs.
		docRefs = docRefs
			.Where(x => Array.TrueForAll(existing, xx => xx != x.DocumentId))
			.ToArray();

		// Math.Min clamps the ref's index in DocumentRefs to the current entry count, so Insert
		// cannot go past the end of the list.
		foreach (var docRef in docRefs)
			Entries.Insert(Math.Min(GetIndexOf(docRef.DocumentId), Entries.Count),
				new ImageGalleryEntry { Id = docRef.DocumentId });

		await SetImages(docRefs);
	}

	/// <summary>
	/// Every query asks for DocumentSize.Tiny, whatever size the ref has. The ref's own size only
	/// sets a display factor. The description is copied into the query according to which oneof
	/// case the ref holds.
	/// </summary>
	private async Task SetImages(IEnumerable<DocumentRef> docRefs)
	{
		var queries = docRefs.Select(x =>
		{
			GetImageQuery query = new() { Id = x.DocumentId, Size = DocumentSize.Tiny };
			switch (x.DescriptionCase)
			{
			case DocumentRef.DescriptionOneofCase.ImageDescription:
				query.ImageDescription = x.ImageDescription;
				break;
			case DocumentRef.DescriptionOneofCase.PdfDescription:
				query.PdfDescription = x.PdfDescription;
				break;
			}

			return query;
		});

		// ToList starts all queries at once; the lazy query projection runs here, against the
		// Engine set at this moment.
		var tasks = queries.Select(x => Engine.QueryAsync(x)).ToList();
		// WhenAny wakes on the first completion, and then every completed task is drained. Entries
		// are therefore filled in completion order, not in ref order.
		while (tasks.Count != 0)
		{
			await Task.WhenAny(tasks);
			foreach (var task in tasks
				.Where(x => x.IsCompleted).ToArray()
			)
			{
				_ = tasks.Remove(task);

				// A failed query is logged and skipped, so the remaining entries still get
				// their images.
				GetImageResult imageResult;
				try
				{
					// Result does not block, because only completed tasks reach this point. A
					// faulted task throws here, as does a failed unpack.
					imageResult = task.Result.UnpackOne<GetImageResult>();
				}
				catch (Exception ex)
				{
					this.Log().Warn($"image query failed: {ex.Message}");
					continue;
				}
				var entry = Entries
					.Where(x => x.Id == imageResult.Id)
					.FirstOrDefault();
				// No entry matches when the result's Id is no longer in Entries, for example after
				// it was removed while the query was running.
				if (entry is null)
					this.Log().Warn($"entry == null");
				else
				{
					var docRef = docRefs.Where(x => x.DocumentId == entry.Id).First();

					// Display factor from the ref's current size. Example: Size 100 gives 200 for
					// Small, 60 for Tiny and 100 otherwise.
					double factor = docRef.Size switch
					{
						DocumentSize.Small => 2.0,
						DocumentSize.Tiny => 0.6,
						_ => 1.0
					};

					entry.Date = imageResult.Date.ToDateTimeEx();
					entry.EntryById = imageResult.EntryById;
					entry.Description = string.IsNullOrEmpty(imageResult.Description)
						? imageResult.Name
						: imageResult.Description;
					// GetBitmap returns null for an empty image, which clears the entry's image.
					entry.Image = imageResult.GetBitmap();
					entry.Size = Size * factor;
				}
			}
		}
	}

	/// <summary>
	/// Sizes form a ladder Tiny, Original, Small. Growing is allowed unless the ref is already
	/// Small, and shrinking is allowed unless it is already Tiny. An unknown id returns false.
	/// </summary>
	private bool CanChangeSize(Uid id, bool inc)
	{
		if (id.IsNullOrEmpty())
			return false;

		var docRef = DocumentRefs.Where(x => x.DocumentId == id).FirstOrDefault();
		if (docRef is null)
			return false;

		return inc
			? docRef.Size != DocumentSize.Small
			: docRef.Size != DocumentSize.Tiny;
	}

	private void ChangeSize(Uid id, bool inc)
	{
		if (id.IsNullOrEmpty())
			return;

		var docRef = DocumentRefs.Where(x => x.DocumentId == id).FirstOrDefault();
		if (docRef is null)
			return;

		// Steps one rung: growing Tiny gives Original and any other size gives Small; shrinking
		// Small gives Original and any other size gives Tiny.
		docRef.Size = inc
			? docRef.Size == DocumentSize.Tiny ? DocumentSize.Original : DocumentSize.Small
			: docRef.Size == DocumentSize.Small ? DocumentSize.Original : DocumentSize.Tiny;

		// Only this ref is queried again, and the new factor is applied when its result arrives.
		// Raising CanExecuteChanged on both size commands updates their enabled state for the new
		// size.
		_ = SetImages([docRef]);
		_incSizeCommand.OnCanExecuteChanged();
		_decSizeCommand.OnCanExecuteChanged();
	}

	/// <summary>
	/// Rotation is offered only for a PDF ref with exactly one page.
	/// </summary>
	private bool CanRotateClockwise(Uid id)
	{
		if (id.IsNullOrEmpty())
			return false;

		var docRef = DocumentRefs.Where(x => x.DocumentId == id).FirstOrDefault();
		if (docRef is null)
			return false;

		return docRef.DescriptionCase == DocumentRef.DescriptionOneofCase.PdfDescription
			&& docRef.PdfDescription.Pages == 1;
	}

	private void RotateClockwise(Uid id)
	{
		if (id.IsNullOrEmpty())
			return;

		var docRef = DocumentRefs.Where(x => x.DocumentId == id).FirstOrDefault();
		if (docRef is null)
		  return;

		if (docRef.DescriptionCase == DocumentRef.DescriptionOneofCase.PdfDescription)
		{
			docRef.PdfDescription.Orientation = docRef.PdfDescription.Orientation.RotateClockwise();
			docRef.DescriptionVersion++;
		}

		// Queries this ref again; the query carries the PdfDescription with its updated
		// orientation.
		_ = SetImages([docRef]);
	}

	/// <summary>
	/// True for any id except the first ref's, including ids not in DocumentRefs; for those,
	/// MoveLeft does nothing.
	/// </summary>
	private bool CanMoveLeft(Uid id)
	{
		if (id.IsNullOrEmpty())
			return false;

		var first = DocumentRefs.FirstOrDefault();
		return first?.DocumentId != id;
	}

	/// <summary>
	/// Mirror of CanMoveLeft: only the last ref's id is refused.
	/// </summary>
	private bool CanMoveRight(Uid id)
	{
		if (id.IsNullOrEmpty())
			return false;

		var last = DocumentRefs.LastOrDefault();
		return last?.DocumentId != id;
	}

	/// <summary>
	/// Position of the id in DocumentRefs by linear scan, or -1 when absent.
	/// </summary>
	private int GetIndexOf(Uid id)
	{
		int i = 0;
		foreach (var docRef in DocumentRefs)
		{
			if (docRef.DocumentId == id)
				return i;

			++i;
		}

		return -1;
	}

	/// <summary>
	/// Swaps the two refs (when the source is a writable list), their Sort values and the matching
	/// entries, assuming Entries follows the same order as DocumentRefs.
	/// </summary>
	private void SwapEntries(int i1, int i2)
	{
		var ref1 = DocumentRefs.Skip(i1).FirstOrDefault();
		var ref2 = DocumentRefs.Skip(i2).FirstOrDefault();
		// An index past the end gives a null ref, so nothing is swapped; this absorbs MoveRight on
		// the last entry.
		if (ref1 is not null && ref2 is not null)
		{
			(ref1.Sort, ref2.Sort) = (ref2.Sort, ref1.Sort);

			// Move between adjacent indexes amounts to a swap. It raises CollectionChanged, and
			// the resulting SetEntries run adds and removes nothing because the ids are unchanged.
			// For any other kind of sequence, only the Sort values and Entries are swapped.
			if (DocumentRefs is ObservableCollection<DocumentRef> observable)
				observable.Move(i1, i2);
			else if (DocumentRefs is IList<DocumentRef> { IsReadOnly: false } list)
				(list[i1], list[i2]) = (ref2, ref1);

			(Entries[i2], Entries[i1]) = (Entries[i1], Entries[i2]);
		}
	}

	private void MoveLeft(Uid id)
	{
		int i1 = GetIndexOf(id);
		// i1 > 0 excludes both the first ref and an id that is not found (-1).
		if (i1 > 0)
			SwapEntries(i1, i1 - 1);
	}

	private void MoveRight(Uid id)
	{
		int i1 = GetIndexOf(id);
		// Only a missing id is excluded here; for the last ref, SwapEntries receives an
		// out-of-range index and does nothing.
		if (i1 != -1)
			SwapEntries(i1, i1 + 1);
	}
}
