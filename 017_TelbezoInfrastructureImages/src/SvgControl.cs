/*
 * Shows the image description of a DocumentRef as an SVG drawing inside a zoom-and-pan view, and
 * lets the user edit that description through adorners (crop box, reference length, polygon, note)
 * and commands (rotate, add date, removals). Every edit changes DocumentRef.ImageDescription in
 * place and then calls RedrawSvg. RedrawSvg restarts a 50 ms one-shot timer, and when the timer
 * fires the work moves back to the UI dispatcher. There the drawing is taken from a cache or
 * rebuilt, rendered, and fitted to the view. Only one adorner is open at a time, and while
 * CurrentAdorner is set every command reports that it cannot execute. The template parts located
 * in OnApplyTemplate must exist before the mouse handlers or ScaleToFit can do anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Google.Protobuf.WellKnownTypes;
using SharpVectors.Converters;
using SharpVectors.Renderers.Exceptions;
using SharpVectors.Renderers.Wpf;
using SharpVectors.Runtime;
using Telbezo.Data.Documents;
using Telbezo.Infrastructure.Documents;
using Telbezo.Infrastructure.Images.SvgControlAdorners;

namespace Telbezo.Infrastructure.Images;

public class SvgControl : Control
{
    /// <summary>
    /// When this value changes, a redraw is scheduled and the add and remove view-box commands
    /// re-query whether they can run.
    /// </summary>
    public static readonly DependencyProperty DocumentRefProperty = DependencyProperty.Register(nameof(DocumentRef),
        typeof(DocumentRef), typeof(SvgControl), new PropertyMetadata(default, OnDocumentRefChanged));

    /// <summary>
    /// Supplies the image href used to build the drawing and the raw file data that AddDate reads.
    /// This property has no change callback, so replacing the provider does not trigger a redraw.
    /// </summary>
    public static readonly DependencyProperty ImageHrefProviderProperty = DependencyProperty.Register(
        nameof(ImageHrefProvider), typeof(IImageHrefProvider), typeof(SvgControl), new PropertyMetadata(default));

    /// <summary>
    /// Each command is exposed through a read-only dependency property. The key stays private so
    /// only this control can assign the command. The registered name matches the public CLR
    /// property, which is AddViewBoxCommand in this case.
    /// </summary>
    private static readonly DependencyPropertyKey SetViewBoxCommandPropertyKey;
    public static readonly DependencyProperty SetViewBoxCommandProperty;
    private static readonly DependencyPropertyKey RemoveViewBoxCommandPropertyKey;
    public static readonly DependencyProperty RemoveViewBoxCommandProperty;
    private static readonly DependencyPropertyKey EditLengthRefCommandPropertyKey;
    public static readonly DependencyProperty EditLengthRefCommandProperty;
    private static readonly DependencyPropertyKey RemoveLengthRefCommandPropertyKey;
    public static readonly DependencyProperty RemoveLengthRefCommandProperty;
    private static readonly DependencyPropertyKey AddPolygonCommandPropertyKey;
    public static readonly DependencyProperty AddPolygonCommandProperty;
    private static readonly DependencyPropertyKey RemovePolygonCommandPropertyKey;
    public static readonly DependencyProperty RemovePolygonCommandProperty;
    private static readonly DependencyPropertyKey RotateCommandPropertyKey;
    public static readonly DependencyProperty RotateCommandProperty;
    private static readonly DependencyPropertyKey AddDescriptionCommandPropertyKey;
    public static readonly DependencyProperty AddDescriptionCommandProperty;
    private static readonly DependencyPropertyKey RemoveDescriptionCommandPropertyKey;
    public static readonly DependencyProperty RemoveDescriptionCommandProperty;
    private static readonly DependencyPropertyKey AddDateCommandPropertyKey;
    public static readonly DependencyProperty AddDateCommandProperty;
    private static readonly DependencyPropertyKey RemoveDateCommandPropertyKey;
    public static readonly DependencyProperty RemoveDateCommandProperty;
    /// <summary>
    /// The mode defaults to Full and feeds every Can* predicate through extension methods such as
    /// CanAddViewBox. It has no change callback, so commands do not re-query their state when only
    /// the mode changes.
    /// </summary>
    public static readonly DependencyProperty SvgControlModeProperty = DependencyProperty.Register(
        nameof(SvgControlMode), typeof(SvgControlMode), typeof(SvgControl),
        new PropertyMetadata(SvgControlMode.Full));

    /// <summary>
    /// RedrawSvg_internal sets this to true when the description contains Line shapes. Toggling it
    /// retypes Polygon shapes to Line, or Line shapes back to Polygon.
    /// </summary>
    public static readonly DependencyProperty IsPolyVisibleProperty = DependencyProperty.Register(nameof(IsPolyVisible),
        typeof(bool), typeof(SvgControl), new PropertyMetadata(default(bool), OnIsPolyVisibleChanged));

    /// <summary>
    /// The three template parts below stay null until OnApplyTemplate runs.
    /// </summary>
    private ZoomPanControl _zoomPanControl;
    private SvgDrawingCanvas _svgCanvas;
    private Canvas _adornerCanvas;
    /// <summary>
    /// Debounces redraw requests. See the constructor and RedrawSvg.
    /// </summary>
    private readonly Timer _timer;
    /// <summary>
    /// This is the dispatcher of the thread that created the control. Timer_Elapsed uses it to get
    /// back onto that thread.
    /// </summary>
    private readonly Dispatcher _dispatcher;

    /// <summary>
    /// The commands are kept in their concrete RelayCommand type so OnCanExecuteChanged can be
    /// raised. The public properties expose them only as ICommand.
    /// </summary>
    private readonly RelayCommand _removeViewBoxCommand;
    private readonly RelayCommand _addViewBoxCommand;
    private readonly RelayCommand _addRefLengthCommand;
    private readonly RelayCommand _removeRefLengthCommand;
    private readonly RelayCommand _addPolygonCommand;
    private readonly RelayCommand _removePolygonCommand;
    private readonly RelayCommand _rotateCommand;
    private readonly RelayCommand _addDescriptionCommand;
    private readonly RelayCommand _removeDescriptionCommand;
    private readonly RelayCommand _addDateCommand;
    private readonly RelayCommand _removeDateCommand;

    /// <summary>
    /// While this is non-null, CanExecuteBase is false and every command is disabled.
    /// </summary>
    private SvgShapeAdorner _currentAdorner;

    /// <summary>
    /// The drawing is reused only while DocumentRef.GetHashCode() still equals
    /// _currentDocumentHash. Any change that alters the hash forces GetDrawingGroup to rebuild.
    /// </summary>
    private DrawingGroup _currentDrawingGroup;
    private int _currentDocumentHash;

    /// <summary>
    /// MouseDown records these two values, and MouseMove and MouseUp read them.
    /// </summary>
    private MouseButton _mouseButtonDown;
    /// <summary>
    /// This position is in _svgCanvas coordinates, so it names a point on the content, not a point
    /// on the screen.
    /// </summary>
    private Point _origZoomAndPanControlMouseDownPoint;

    private MouseHandlingMode _mouseHandlingMode;
    /// <summary>
    /// ScaleToFit resets both limits. The minimum is the fitted scale and the maximum is ten times
    /// that, so a fitted scale of 0.5 allows zooming up to 5.0.
    /// </summary>
    private double _minContentScale;
    private double _maxContentScale;

    static SvgControl()
    {
        // Points the default style key at this type, so the theme style for SvgControl supplies
        // the template that contains zoomPanCtrl and adornerCanvas.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(SvgControl),
            new FrameworkPropertyMetadata(typeof(SvgControl)));

        // The three lines that follow pair each read-only key with its public DependencyProperty,
        // and the same pattern repeats for every command below.
        SetViewBoxCommandPropertyKey = DependencyProperty.RegisterReadOnly("AddViewBoxCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        SetViewBoxCommandProperty = SetViewBoxCommandPropertyKey.DependencyProperty;

        RemoveViewBoxCommandPropertyKey = DependencyProperty.RegisterReadOnly("RemoveViewBoxCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        RemoveViewBoxCommandProperty = RemoveViewBoxCommandPropertyKey.DependencyProperty;

        EditLengthRefCommandPropertyKey = DependencyProperty.RegisterReadOnly("AddRefLengthCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        EditLengthRefCommandProperty = EditLengthRefCommandPropertyKey.DependencyProperty;

        RemoveLengthRefCommandPropertyKey = DependencyProperty.RegisterReadOnly("RemoveRefLengthCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        RemoveLengthRefCommandProperty = RemoveLengthRefCommandPropertyKey.DependencyProperty;

        AddPolygonCommandPropertyKey = DependencyProperty.RegisterReadOnly("AddPolygonCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        AddPolygonCommandProperty = AddPolygonCommandPropertyKey.DependencyProperty;

        RemovePolygonCommandPropertyKey = DependencyProperty.RegisterReadOnly("RemovePolygonCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        RemovePolygonCommandProperty = RemovePolygonCommandPropertyKey.DependencyProperty;
        
        RotateCommandPropertyKey = DependencyProperty.RegisterReadOnly("RotateCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        RotateCommandProperty = RotateCommandPropertyKey.DependencyProperty;
        
        AddDescriptionCommandPropertyKey = DependencyProperty.RegisterReadOnly("AddDescriptionCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        AddDescriptionCommandProperty = AddDescriptionCommandPropertyKey.DependencyProperty;
        
        RemoveDescriptionCommandPropertyKey = DependencyProperty.RegisterReadOnly("RemoveDescriptionCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        RemoveDescriptionCommandProperty = RemoveDescriptionCommandPropertyKey.DependencyProperty;
        
        AddDateCommandPropertyKey = DependencyProperty.RegisterReadOnly("AddDateCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        AddDateCommandProperty = AddDateCommandPropertyKey.DependencyProperty;
        
        RemoveDateCommandPropertyKey = DependencyProperty.RegisterReadOnly("RemoveDateCommand",
            typeof(ICommand), typeof(SvgControl), new PropertyMetadata());
        RemoveDateCommandProperty = RemoveDateCommandPropertyKey.DependencyProperty;
    }

    public SvgControl()
    {
        // AutoReset is false, so each Start produces a single Elapsed event. Together with
        // RedrawSvg restarting the timer, requests that arrive less than 50 ms apart collapse into
        // one redraw.
        _timer = new Timer
        {
            AutoReset = false,
            Interval = 50
        };
        _timer.Elapsed += Timer_Elapsed;
        // This must run on the UI thread that owns the control, because later redraws are
        // marshalled back to this dispatcher.
        _dispatcher = Dispatcher.CurrentDispatcher;

        // Each command pairs its action with the matching Can* predicate. The Add* commands for
        // the view box, length, polygon and note only open an adorner, and the document changes
        // later in CurrentAdorner_OnAdornerDone.
        _removeViewBoxCommand = new RelayCommand((_) => RemoveViewBox(), (_) => CanRemoveViewBox);
        RemoveViewBoxCommand = _removeViewBoxCommand;

        _addViewBoxCommand = new RelayCommand((_) => AddAdorner(new CroppingAdorner(_adornerCanvas)), (_) => CanAddViewBox);
        AddViewBoxCommand = _addViewBoxCommand;

        _addRefLengthCommand = new RelayCommand((_) => AddAdorner(new LengthAdorner(_adornerCanvas)), (_) => CanAddRefLength);
        AddRefLengthCommand = _addRefLengthCommand;

        _removeRefLengthCommand = new RelayCommand((_) => RemoveLengthRef(), (_) => CanRemoveLengthRef);
        RemoveRefLengthCommand = _removeRefLengthCommand;

        _addPolygonCommand = new RelayCommand((_) => AddAdorner(new PolygonAdorner(_adornerCanvas)), (_) => CanAddPolygon);
        AddPolygonCommand = _addPolygonCommand;

        _removePolygonCommand = new RelayCommand((_) => RemovePolygon(), (_) => CanRemovePolygon);
        RemovePolygonCommand = _removePolygonCommand;
        
        // The command parameter picks the direction. See the comment on Rotate.
        _rotateCommand = new RelayCommand((p) => Rotate(p), (_) => CanRotate);
        RotateCommand = _rotateCommand;
        
        _addDescriptionCommand = new RelayCommand((_) => AddAdorner(new NoteAdorner(_adornerCanvas)), (_) => CanAddDescription);
        AddDescriptionCommand = _addDescriptionCommand;
        
        _removeDescriptionCommand = new RelayCommand((p) => RemoveDescription(), (_) => CanRemoveDescription);
        RemoveDescriptionCommand = _removeDescriptionCommand;

        // The async lambda runs as async void, so Execute returns at the first await and the date
        // is written only after the provider and the file reader finish.
        _addDateCommand = new RelayCommand(async (p) => await AddDate(), (_) => CanAddDate);
        AddDateCommand = _addDateCommand;

        _removeDateCommand = new RelayCommand((p) => RemoveDate(), (_) => CanRemoveDate);
        RemoveDateCommand = _removeDateCommand;

        // The handlers are attached to the control itself, so they receive mouse events that
        // bubble up from the zoom-pan content.
        MouseDown += SvgControl_MouseDown;
        MouseWheel += SvgControl_MouseWheel;
        MouseMove += SvgControl_MouseMove;
        MouseUp += SvgControl_MouseUp;
    }

    public DocumentRef DocumentRef
    {
        get => (DocumentRef)GetValue(DocumentRefProperty);
        set => SetValue(DocumentRefProperty, value);
    }

    public IImageHrefProvider ImageHrefProvider
    {
        get => (IImageHrefProvider)GetValue(ImageHrefProviderProperty);
        set => SetValue(ImageHrefProviderProperty, value);
    }

    public ICommand AddViewBoxCommand
    {
        get => (ICommand)GetValue(SetViewBoxCommandProperty);
        private set => SetValue(SetViewBoxCommandPropertyKey, value);
    }

    public ICommand RemoveViewBoxCommand
    {
        get => (ICommand)GetValue(RemoveViewBoxCommandProperty);
        private set => SetValue(RemoveViewBoxCommandPropertyKey, value);
    }

    public ICommand AddRefLengthCommand
    {
        get => (ICommand)GetValue(EditLengthRefCommandProperty);
        private set => SetValue(EditLengthRefCommandPropertyKey, value);
    }

    public ICommand RemoveRefLengthCommand
    {
        get => (ICommand)GetValue(RemoveLengthRefCommandProperty);
        private set => SetValue(RemoveLengthRefCommandPropertyKey, value);
    }

    public ICommand AddPolygonCommand
    {
        get => (ICommand)GetValue(AddPolygonCommandProperty);
        private set => SetValue(AddPolygonCommandPropertyKey, value);
    }

    public ICommand RemovePolygonCommand
    {
        get => (ICommand)GetValue(RemovePolygonCommandProperty);
        private set => SetValue(RemovePolygonCommandPropertyKey, value);
    }
    
    public ICommand RotateCommand
    {
        get => (ICommand)GetValue(RotateCommandProperty);
        private set => SetValue(RotateCommandPropertyKey, value);
    }
    
    public ICommand AddDescriptionCommand
    {
        get => (ICommand)GetValue(AddDescriptionCommandProperty);
        private set => SetValue(AddDescriptionCommandPropertyKey, value);
    }
    
    public ICommand RemoveDescriptionCommand
    {
        get => (ICommand)GetValue(RemoveDescriptionCommandProperty);
        private set => SetValue(RemoveDescriptionCommandPropertyKey, value);
    }
    
    public ICommand AddDateCommand
    {
        get => (ICommand)GetValue(AddDateCommandProperty);
        private set => SetValue(AddDateCommandPropertyKey, value);
    }
    
    public ICommand RemoveDateCommand
    {
        get => (ICommand)GetValue(RemoveDateCommandProperty);
        private set => SetValue(RemoveDateCommandPropertyKey, value);
    }

    public SvgControlMode SvgControlMode
    {
        get => (SvgControlMode)GetValue(SvgControlModeProperty);
        set => SetValue(SvgControlModeProperty, value);
    }

    public bool IsPolyVisible
    {
        get => (bool)GetValue(IsPolyVisibleProperty);
        set => SetValue(IsPolyVisibleProperty, value);
    }

    /// <summary>
    /// This is the common gate for all commands: nothing can run while an adorner is open.
    /// </summary>
    private bool CanExecuteBase => CurrentAdorner == null;

    /// <summary>
    /// The DescriptionCase check matters because ImageDescription is one case of a one-of.
    /// DocumentRef may hold a different description kind.
    /// </summary>
    private bool HasDescription => DocumentRef != null
                                   && DocumentRef.DescriptionCase == DocumentRef.DescriptionOneofCase.ImageDescription
                                   && DocumentRef.ImageDescription != null;
    
    /// <summary>
    /// A view box counts as present when its size is neither null nor zero. The null-conditional
    /// chain hands null to IsNullOrZero when the document or its description is missing.
    /// </summary>
    private bool CanRemoveViewBox => CanExecuteBase && !(DocumentRef?.ImageDescription?.ViewBoxSize).IsNullOrZero() && SvgControlMode.CanAddViewBox();

    /// <summary>
    /// Within the same mode and adorner gate, adding and removing a view box are mutually
    /// exclusive. Only one of the two commands is enabled at a time.
    /// </summary>
    private bool CanAddViewBox => CanExecuteBase && !CanRemoveViewBox && SvgControlMode.CanAddViewBox();

    /// <summary>
    /// The `== true` comparison turns the null produced by a missing document or description into
    /// false.
    /// </summary>
    private bool CanRemoveLengthRef => CanExecuteBase && (DocumentRef?.ImageDescription?.SvgShapes.Any(x => x.Type == SvgShapeType.Cotation) == true) && SvgControlMode.CanAddRefLength();

    /// <summary>
    /// This does not check for an existing reference length. ApplyLengthAdorner reuses the existing
    /// Cotation shape, so adding again replaces its points and text.
    /// </summary>
    private bool CanAddRefLength => CanExecuteBase && SvgControlMode.CanAddRefLength();

    /// <summary>
    /// A polygon can be added only when no Polygon or Line shape exists yet.
    /// </summary>
    private bool CanAddPolygon => CanExecuteBase && SvgControlMode.CanAddPath() && !CanRemovePolygon;

    /// <summary>
    /// Line shapes count as polygons here because IsPolyVisible turns polygons into lines. Without
    /// this, hiding or showing would re-enable adding a second polygon.
    /// </summary>
    private bool CanRemovePolygon => CanExecuteBase && SvgControlMode.CanAddPath() &&
                                     (DocumentRef?.ImageDescription?.SvgShapes.Any(x =>
                                         x.Type == SvgShapeType.Polygon || x.Type == SvgShapeType.Line) == true);

    private bool CanRotate => CanExecuteBase &&SvgControlMode.CanRotate();
    
    /// <summary>
    /// A note counts as present only when it is a non-empty string, so a null note and an empty
    /// note both allow adding.
    /// </summary>
    private bool CanAddDescription =>
            CanExecuteBase && SvgControlMode.CanAddDescription() && string.IsNullOrEmpty(DocumentRef?.ImageDescription?.Note);

    private bool CanRemoveDescription =>
            CanExecuteBase && SvgControlMode.CanAddDescription() && !string.IsNullOrEmpty(DocumentRef?.ImageDescription?.Note);

    /// <summary>
    /// The date commands switch on whether Date is null. A date with zero seconds still counts as
    /// set.
    /// </summary>
    private bool CanAddDate =>
            CanExecuteBase && SvgControlMode.CanAddDate() && DocumentRef?.ImageDescription?.Date == null;

    private bool CanRemoveDate =>
            CanExecuteBase && SvgControlMode.CanAddDate() && DocumentRef?.ImageDescription?.Date != null;

    /// <summary>
    /// The template must contain a ZoomPanControl named zoomPanCtrl whose Content is an
    /// SvgDrawingCanvas, and a Canvas named adornerCanvas. The Loaded and SizeChanged handlers
    /// attached here are what trigger the first redraws.
    /// </summary>
    public override void OnApplyTemplate()
    {
        _zoomPanControl = Template.FindName("zoomPanCtrl", this) as ZoomPanControl;
        _svgCanvas = _zoomPanControl.Content as SvgDrawingCanvas;

        _adornerCanvas = Template.FindName("adornerCanvas", this) as Canvas;

        Loaded += SvgControl_Loaded;
        Unloaded += SvgControl_Unloaded;

        SizeChanged += SvgControl_SizeChanged;

        base.OnApplyTemplate();
    }

    /// <summary>
    /// An adorner that is still open when the control unloads is discarded, and its edit is not
    /// applied.
    /// </summary>
    private void SvgControl_Unloaded(object sender, RoutedEventArgs e)
    {
        RemoveAdorner();
    }

    /// <summary>
    /// This relies on DocumentRef and ImageDescription being non-null, which CanRemoveViewBox
    /// checks. Origin and size are cleared together so no half-defined view box remains.
    /// </summary>
    private void RemoveViewBox()
    {
        DocumentRef.ImageDescription.ViewBoxOrigin = null;
        DocumentRef.ImageDescription.ViewBoxSize = null;

        _addViewBoxCommand.OnCanExecuteChanged();
        _removeViewBoxCommand.OnCanExecuteChanged();

        RedrawSvg();
    }

    /// <summary>
    /// Only one adorner is accepted. A second call while CurrentAdorner is set does nothing.
    /// </summary>
    private void AddAdorner(SvgShapeAdorner adorner)
    {
        if (CurrentAdorner == null)
        {
            // Fitting first resets the zoom and sizes the adorner canvas to the scaled content.
            // ApplyScale later undoes that single ContentScale when it reads the adorner's
            // coordinates.
            ScaleToFit();

            var layer = AdornerLayer.GetAdornerLayer(this);
            adorner.OnAdornerDone += CurrentAdorner_OnAdornerDone;
            layer?.Add(adorner);
            // Keyboard focus goes to the adorner so it can receive key input.
            Keyboard.Focus(adorner);

            // Assigning this last raises CanExecuteChanged on every command, which disables them
            // all until the adorner finishes.
            CurrentAdorner = adorner;
        }
    }

    /// <summary>
    /// Removes only the first Cotation shape. The add command keeps at most one such shape by
    /// reusing it.
    /// </summary>
    private void RemoveLengthRef()
    {
        var shape = DocumentRef.ImageDescription.SvgShapes.Where(x => x.Type == SvgShapeType.Cotation)
            .FirstOrDefault();
        if (shape != null)
        {
            DocumentRef.ImageDescription.SvgShapes.Remove(shape);
            _removeRefLengthCommand.OnCanExecuteChanged();
            RedrawSvg();
        }
    }

    /// <summary>
    /// Both polygon commands are refreshed because CanAddPolygon is defined as the negation of
    /// CanRemovePolygon.
    /// </summary>
    private void RemovePolygon()
    {
        var shape = DocumentRef.ImageDescription.SvgShapes
            .Where(x =>
                x.Type == SvgShapeType.Polygon || x.Type == SvgShapeType.Line)
            .FirstOrDefault();
        if (shape != null)
        {
            DocumentRef.ImageDescription.SvgShapes.Remove(shape);
            _removePolygonCommand.OnCanExecuteChanged();
            _addPolygonCommand.OnCanExecuteChanged();
            RedrawSvg();
        }
    }

    /// <summary>
    /// Cycles Orientation through Normal, Rotate90, Rotate180 and Rotate270. Unspecified is treated
    /// as Normal, and any value outside the array is left unchanged. A redraw is scheduled in every
    /// case.
    /// </summary>
    private void Rotate(object? p)
    {
        ScaleToFit();
        var currentOrientation = DocumentRef.ImageDescription.Orientation;
        if (currentOrientation == SvgOrientation.Unspecified)
            currentOrientation = SvgOrientation.Normal;
        var orientations = new[]
        {
            SvgOrientation.Normal,
            SvgOrientation.Rotate90,
            SvgOrientation.Rotate180,
            SvgOrientation.Rotate270
        };
        var index = Array.IndexOf(orientations, currentOrientation);
        if (index >= 0)
        {
            // Only the exact string "-1" rotates backwards. Any other parameter, including null,
            // rotates forwards.
            var direction = p is string s && s == "-1" ? -1 : 1;
            index += direction;
            // Wraps the index into 0..3. For example, Rotate270 forwards gives 3 + 1 = 4, then 4
            // - 4 = 0, which is Normal; Normal backwards gives -1 + 4 = 3, which is Rotate270.
            if (index > 3)
                index -= 4;
            else if (index < 0)
                index += 4;

            DocumentRef.ImageDescription.Orientation = orientations[index];
        }

        RedrawSvg();
    }
    
    /// <summary>
    /// Clearing the note to an empty string is what CanAddDescription tests, so the add command
    /// becomes available again.
    /// </summary>
    private void RemoveDescription()
    {
        DocumentRef.ImageDescription.Note= string.Empty;
        RedrawSvg();
    }
    
    /// <summary>
    /// Prefers the date already stored in the document's file. The file data comes from
    /// ImageHrefProvider and is parsed with DocumentFileReader.
    /// </summary>
    private async Task AddDate()
    {
        Timestamp date = null;
        
        var data = await ImageHrefProvider?.GetData(DocumentRef.DocumentId);
        if (data != null)
        {
            var (_, description) = await new DocumentFileReader().Read(data);
            if (description != null)            
                date = description.Date;            
        }
        // A missing date or one with zero seconds falls back to today. DateTime.Today is local
        // midnight converted to UTC, so at UTC+2 the stored instant is 22:00 UTC on the previous
        // day.
        if (date == null || date.Seconds == 0)        
            date = @DateTime.Today.ToUniversalTime().ToTimestamp();        

        DocumentRef.ImageDescription.Date = date;
        RedrawSvg();
    }    
    
    private void RemoveDate()
    {
        DocumentRef.ImageDescription.Date = null;
        RedrawSvg();
    }

    /// <summary>
    /// Every assignment re-raises CanExecuteChanged for all commands, because CanExecuteBase
    /// depends on this value.
    /// </summary>
    public SvgShapeAdorner CurrentAdorner
    {
        get => _currentAdorner;
        set
        {
            _currentAdorner = value;

            AllCommands_OnCanExecuteChanged();
        }
    }

    /// <summary>
    /// A resize changes the available area, so the content is redrawn and refitted. A burst of
    /// SizeChanged events during a drag collapses into one redraw.
    /// </summary>
    private void SvgControl_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        RedrawSvg();
    }

    private void SvgControl_Loaded(object sender, RoutedEventArgs e)
    {
        RedrawSvg();
    }

    /// <summary>
    /// System.Timers.Timer raises Elapsed on a thread-pool thread. The redraw is therefore posted
    /// to the UI dispatcher at Input priority rather than run here.
    /// </summary>
    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        _timer.Stop();
        _dispatcher.BeginInvoke(() => RedrawSvg_internal(), DispatcherPriority.Input);
    }

    /// <summary>
    /// Stop followed by Start restarts the 50 ms countdown. For example, calls at 0, 30 and 60 ms
    /// produce a single redraw at about 110 ms.
    /// </summary>
    protected void RedrawSvg()
    {
        _timer.Stop();
        _timer.Start();
    }

    /// <summary>
    /// Runs on the UI thread. It is async void, so callers do not wait for the drawing to be
    /// rebuilt.
    /// </summary>
    private async void RedrawSvg_internal()
    {
        // Recomputes the flag from the shapes before rendering. A change fires
        // OnIsPolyVisibleChanged, which can retype Polygon and Line shapes before the drawing is
        // built.
        IsPolyVisible = DocumentRef != null &&
                        DocumentRef.DescriptionCase == DocumentRef.DescriptionOneofCase.ImageDescription &&
                        DocumentRef.ImageDescription != null
                        && DocumentRef.ImageDescription.SvgShapes.Any(x => x.Type == SvgShapeType.Line);
        
        if (_zoomPanControl != null)
        {
            // The old drawing is unloaded before the await, so the canvas stays empty while the
            // new drawing is being built.
            _svgCanvas?.UnloadDiagrams();

            var model = await GetDrawingGroup();
            if (model != null)
            {
                _svgCanvas?.RenderDiagrams(model);

                // The short delay lets pending layout run first, so ScaleToFit measures the canvas
                // after the new drawing has been laid out.
                await Task.Delay(10);

                ScaleToFit();
            }
        }
    }

    /// <summary>
    /// Returns null and drops the cache when there is no image description. Otherwise it returns
    /// the cached drawing when the hash matches, and builds a new one from the provider's href when
    /// it does not.
    /// </summary>
    private async Task<DrawingGroup> GetDrawingGroup()
    {
        if (!HasDescription)
        {
            _currentDrawingGroup = null;
            return null;
        }

        if (_currentDrawingGroup != null && _currentDocumentHash == DocumentRef.GetHashCode())
            return _currentDrawingGroup;

        // The hash is stored before the await, so the value cached afterwards belongs to the
        // document state at the moment the rebuild started.
        _currentDocumentHash = DocumentRef.GetHashCode();
        var settings = new WpfDrawingSettings();
        var href = await ImageHrefProvider.GetHref(DocumentRef.DocumentId);
        _currentDrawingGroup = new DrawingGroupFactory(settings)
            .Create(DocumentRef, href);

        return _currentDrawingGroup;
    }

    /// <summary>
    /// Only the view-box commands are refreshed here. The other commands re-query whenever
    /// CurrentAdorner changes or one of the edit methods raises them.
    /// </summary>
    private static void OnDocumentRefChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is SvgControl control)
        {
            control.RedrawSvg();

            control._removeViewBoxCommand.OnCanExecuteChanged();
            control._addViewBoxCommand.OnCanExecuteChanged();
        }
    }

    /// <summary>
    /// Does nothing when no adorner is open. Otherwise it detaches the adorner from the layer and
    /// unsubscribes from it. Clearing CurrentAdorner re-enables the commands.
    /// </summary>
    private void RemoveAdorner()
    {
        if (CurrentAdorner == null)
            return;
        AdornerLayer.GetAdornerLayer(this)?.Remove(CurrentAdorner);
        CurrentAdorner.OnAdornerDone -= CurrentAdorner_OnAdornerDone;
        CurrentAdorner = null;
    }

    /// <summary>
    /// The adorner's result is applied only when e.Ok is true, and the type of the sender decides
    /// how it is applied. The adorner is removed afterwards whether it was confirmed or cancelled.
    /// </summary>
    private void CurrentAdorner_OnAdornerDone(object sender, AdornerDoneEventArgs e)
    {
        if (e.Ok)
        {
            if (sender is CroppingAdorner cropping)
                ApplyCroppingAdorner(cropping);
            else if (sender is LengthAdorner lengthAdorner)
                ApplyLengthAdorner(lengthAdorner);
            else if (sender is PolygonAdorner polygonAdorner)
                ApplyPolygonAdorner(polygonAdorner);
            else if (sender is NoteAdorner noteAdorner)
            {
                // A null note is stored as an empty string, which keeps CanAddDescription and
                // CanRemoveDescription consistent.
                DocumentRef.ImageDescription.Note= noteAdorner.GetNote() ?? string.Empty;
                RedrawSvg();
            }
        }

        RemoveAdorner();
    }

    /// <summary>
    /// Converts adorner-canvas coordinates to content units by dividing by the current
    /// ContentScale. For example, (200, 100) at a scale of 2 becomes (100, 50).
    /// </summary>
    private SvgShapePoint ApplyScale(SvgShapePoint point)
    {
        return new SvgShapePoint
        {
            X = point.X / _zoomPanControl.ContentScale,
            Y = point.Y / _zoomPanControl.ContentScale
        };
    }

    /// <summary>
    /// The crop rectangle's origin and size are both scaled, and then rotation is undone so the
    /// view box is stored in unrotated image coordinates.
    /// </summary>
    private void ApplyCroppingAdorner(CroppingAdorner adorner)
    {
        var rect = adorner.GetRect();
        var origin = ApplyScale(new SvgShapePoint
        {
            X = rect.left,
            Y = rect.top
        });
        var size = ApplyScale(new SvgShapePoint
        {
            X = rect.width,
            Y = rect.height
        });
        if (DocumentRef.ImageDescription != null)
        {
            // The existing view box is cleared before RotationHelper reads the description, so the
            // inverse transform does not see the previous view box.
            DocumentRef.ImageDescription.ViewBoxOrigin = null;
            DocumentRef.ImageDescription.ViewBoxSize = null;
            (origin, size) = RotationHelper.InverseTransformViewBox(origin, size, DocumentRef.ImageDescription);
            DocumentRef.ImageDescription.ViewBoxOrigin = origin;
            DocumentRef.ImageDescription.ViewBoxSize = size;
        }

        _addViewBoxCommand.OnCanExecuteChanged();
        _removeViewBoxCommand.OnCanExecuteChanged();
        RedrawSvg();
    }

    /// <summary>
    /// Stores the reference length as the single Cotation shape. An existing one is reused, and a
    /// new one is inserted at index 0. The adorner's number becomes the shape's "cm" label.
    /// </summary>
    private void ApplyLengthAdorner(LengthAdorner adorner)
    {
        var imageDescription = DocumentRef.ImageDescription;
        var (start, stop, len) = adorner.GetLength();
        var lengthShape = imageDescription.SvgShapes
            .Where(x => x.Type == SvgShapeType.Cotation)
            .FirstOrDefault();
        if (lengthShape == null)
        {
            lengthShape = new SvgShape {Type = SvgShapeType.Cotation};
            imageDescription.SvgShapes.Insert(0, lengthShape);
        }

        // The two end points are ordered by X and then Y, so the drag direction does not matter.
        // For example, a start of (50, 10) and a stop of (20, 30) are stored as (20, 30) then (50,
        // 10).
        var points = new[] {TransformPoint(start), TransformPoint(stop)}
            .OrderBy(x => x.X)
            .ThenBy(x => x.Y)
            .ToArray();
        lengthShape.Points.Clear();
        lengthShape.Points.AddRange(points);
        lengthShape.Text = $"{len} cm";

        // A shape whose first point is null or zero is dropped again rather than kept.
        if (lengthShape.Points.Count == 0 || lengthShape.Points[0].IsNullOrZero())
            imageDescription.SvgShapes.Remove(lengthShape);

        RedrawSvg();
    }

    /// <summary>
    /// First undoes the zoom, then undoes the document's rotation, giving a point in the stored
    /// image's own coordinates.
    /// </summary>
    private SvgShapePoint TransformPoint(Point a)
    {
        var point = ApplyScale(a.AsSvg());
        point = RotationHelper.InverseTransformPoint(point, DocumentRef.ImageDescription);
        return point;
    }

    /// <summary>
    /// Appends a new Polygon shape whose points have gone through the same scale and rotation
    /// inversion as the length points.
    /// </summary>
    private void ApplyPolygonAdorner(PolygonAdorner adorner)
    {
        var imageDescription = DocumentRef.ImageDescription;
        var points = adorner.GetPolygonPoints();
        var polygonShape = new SvgShape {Type = SvgShapeType.Polygon};
        polygonShape.Points.AddRange(points.Select(TransformPoint));
        imageDescription.SvgShapes.Add(polygonShape);

        RedrawSvg();
    }

    private void SvgControl_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        var position = e.GetPosition(_svgCanvas);
        // Each wheel notch zooms by 10%. Shrinking to or below the fitted scale snaps back to fit.
        // For example, with a fitted scale of 1.0, zooming out to 0.9 calls ScaleToFit.
        var scale = _zoomPanControl.ContentScale * (e.Delta > 0 ? 1.1 : 0.9);
        if (scale <= _minContentScale)
        {
            ScaleToFit();
            return;
        }

        // Zooming in is capped at ten times the fitted scale.
        if (scale > _maxContentScale)
            scale = _maxContentScale;
        _zoomPanControl.ZoomAboutPoint(scale, position);
    }

    /// <summary>
    /// Mouse gestures are ignored while an adorner is open, so they do not interfere with its
    /// editing.
    /// </summary>
    private void SvgControl_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (CurrentAdorner != null)
            return;

        _mouseButtonDown = e.ChangedButton;
        _origZoomAndPanControlMouseDownPoint = e.GetPosition(_svgCanvas);

        // Shift with the left or right button starts a zoom that is applied on release. A plain
        // left button starts a pan, and any other button leaves the mode at None.
        if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 &&
            (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right))
            _mouseHandlingMode = MouseHandlingMode.Zooming;
        else if (_mouseButtonDown == MouseButton.Left)
            _mouseHandlingMode = MouseHandlingMode.Panning;

        if (_mouseHandlingMode != MouseHandlingMode.None)
        {
            // Capturing the mouse on the zoom-pan control keeps move and release events arriving
            // when the pointer leaves the control.
            _zoomPanControl.CaptureMouse();
            e.Handled = true;
        }
    }

    private void SvgControl_MouseMove(object sender, MouseEventArgs e)
    {
        if (_mouseHandlingMode == MouseHandlingMode.Panning)
        {
            // The original point is not updated during the drag, yet each step measures the delta
            // again in content coordinates. Moving the offset by that delta keeps the grabbed
            // content point under the cursor.
            var origAbsolutePosition = e.GetPosition(_svgCanvas);
            var delta = origAbsolutePosition - _origZoomAndPanControlMouseDownPoint;
            _zoomPanControl.ContentOffsetX -= delta.X;
            _zoomPanControl.ContentOffsetY -= delta.Y;
            e.Handled = true;
        }
    }

    private void SvgControl_MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (_mouseHandlingMode != MouseHandlingMode.None)
        {
            if (_mouseHandlingMode == MouseHandlingMode.Zooming)
            {
                // A Shift click zooms in by 1.2 with the left button, or out by 0.8 with the right
                // button, around the mouse-down point. These steps are not clamped by
                // _minContentScale or _maxContentScale.
                if (_mouseButtonDown == MouseButton.Left)
                {
                    var scale = _zoomPanControl.ContentScale * 1.2;
                    _zoomPanControl.ZoomAboutPoint(scale, _origZoomAndPanControlMouseDownPoint);
                }
                else if (_mouseButtonDown == MouseButton.Right)
                {
                    var scale = _zoomPanControl.ContentScale * 0.8;
                    _zoomPanControl.ZoomAboutPoint(scale, _origZoomAndPanControlMouseDownPoint);
                }
            }

            // The capture is released and the mode reset after any gesture, so the next MouseDown
            // starts from None.
            _zoomPanControl.ReleaseMouseCapture();
            _mouseHandlingMode = MouseHandlingMode.None;
            e.Handled = true;
        }
    }

    /// <summary>
    /// Fits the content to the view, then rebuilds the wheel-zoom limits and sizes the adorner
    /// canvas to the scaled content. For example, an 800 x 600 canvas at 0.5 gives a 400 x 300
    /// adorner canvas.
    /// </summary>
    private void ScaleToFit()
    {
        _zoomPanControl.ScaleToFit();
        _minContentScale = _zoomPanControl.ContentScale;
        _maxContentScale = _zoomPanControl.ContentScale * 10;

        _adornerCanvas.Width = _svgCanvas.ActualWidth * _zoomPanControl.ContentScale;
        _adornerCanvas.Height = _svgCanvas.ActualHeight * _zoomPanControl.ContentScale;
    }

    /// <summary>
    /// Raised whenever CurrentAdorner changes, because every Can* predicate starts with
    /// CanExecuteBase.
    /// </summary>
    private void AllCommands_OnCanExecuteChanged()
    {
        _removeViewBoxCommand.OnCanExecuteChanged();
        _addViewBoxCommand.OnCanExecuteChanged();
        _addRefLengthCommand.OnCanExecuteChanged();
        _removeRefLengthCommand.OnCanExecuteChanged();
        _addPolygonCommand.OnCanExecuteChanged();
        _removePolygonCommand.OnCanExecuteChanged();
        _rotateCommand.OnCanExecuteChanged();
        _addDescriptionCommand.OnCanExecuteChanged();
        _removeDescriptionCommand.OnCanExecuteChanged();
        _addDateCommand.OnCanExecuteChanged();
        _removeDateCommand.OnCanExecuteChanged();
    }

    /// <summary>
    /// Does nothing unless the document holds an image description. The matching shapes are
    /// collected into an array before their Type is changed.
    /// </summary>
    private void OnIsPolyVisibleChanged()
    {
        if (DocumentRef == null
            || DocumentRef.DescriptionCase != DocumentRef.DescriptionOneofCase.ImageDescription
            || DocumentRef.ImageDescription == null)
            return;
        var description = DocumentRef.ImageDescription;
        if (IsPolyVisible)
        {
            foreach (var svgShape in description.SvgShapes.Where(x => x.Type == SvgShapeType.Polygon).ToArray())
                svgShape.Type = SvgShapeType.Line;
        }
        else
        {
            foreach (var svgShape in description.SvgShapes.Where(x => x.Type == SvgShapeType.Line).ToArray())
                svgShape.Type = SvgShapeType.Polygon;
        }
    }

    /// <summary>
    /// The static dependency-property callback only forwards the change to the instance method of
    /// the same name.
    /// </summary>
    private static void OnIsPolyVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is SvgControl control)
            control.OnIsPolyVisibleChanged();
    }
    
    /// <summary>
    /// Gesture state for the mouse handlers. MouseDown sets it to Panning or Zooming, and MouseUp
    /// sets it back to None.
    /// </summary>
    public enum MouseHandlingMode
    {
        None,
        DraggingRectangles,
        Panning,
        Zooming
    }
}
