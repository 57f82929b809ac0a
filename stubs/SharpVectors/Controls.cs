// Stand-in for SharpVectors: the SVG controls. SvgDrawingCanvas shows a DrawingGroup at its own
// coordinates, SvgViewbox scales an SVG stream's drawing to fit, ZoomPanControl zooms and pans
// its content (ContentScale, ContentOffsetX/Y in content coordinates).
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SharpVectors.Renderers.Wpf;
using SharpVectors.Runtime;

[assembly: System.Windows.Markup.XmlnsDefinition("http://sharpvectors.codeplex.com/runtime/", "SharpVectors.Runtime")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://sharpvectors.codeplex.com/svgc/", "SharpVectors.Converters")]

namespace SharpVectors.Runtime
{
    public class SvgDrawingCanvas : Canvas
    {
        DrawingGroup? _drawing;

        public DrawingGroup? Drawing => _drawing;

        public void RenderDiagrams(DrawingGroup renderedGroup)
        {
            _drawing = renderedGroup;
            var bounds = renderedGroup.Bounds;
            Width = bounds.IsEmpty ? 0 : Math.Max(0, bounds.Right);
            Height = bounds.IsEmpty ? 0 : Math.Max(0, bounds.Bottom);
            InvalidateVisual();
        }

        public void UnloadDiagrams()
        {
            _drawing = null;
            Width = Height = 0;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (_drawing != null) dc.DrawDrawing(_drawing);
        }
    }

    public class ZoomPanControl : ContentControl
    {
        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register(
            nameof(ContentScale), typeof(double), typeof(ZoomPanControl), new PropertyMetadata(1.0, OnViewChanged));

        public static readonly DependencyProperty ContentOffsetXProperty = DependencyProperty.Register(
            nameof(ContentOffsetX), typeof(double), typeof(ZoomPanControl), new PropertyMetadata(0.0, OnViewChanged));

        public static readonly DependencyProperty ContentOffsetYProperty = DependencyProperty.Register(
            nameof(ContentOffsetY), typeof(double), typeof(ZoomPanControl), new PropertyMetadata(0.0, OnViewChanged));

        public ZoomPanControl()
        {
            ClipToBounds = true;
        }

        public double ContentScale
        {
            get => (double)GetValue(ContentScaleProperty);
            set => SetValue(ContentScaleProperty, value);
        }

        public double ContentOffsetX
        {
            get => (double)GetValue(ContentOffsetXProperty);
            set => SetValue(ContentOffsetXProperty, value);
        }

        public double ContentOffsetY
        {
            get => (double)GetValue(ContentOffsetYProperty);
            set => SetValue(ContentOffsetYProperty, value);
        }

        /// <summary>Zooms to newScale keeping the content point contentZoomFocus where it is on screen.</summary>
        public void ZoomAboutPoint(double newScale, Point contentZoomFocus)
        {
            var screenX = (contentZoomFocus.X - ContentOffsetX) * ContentScale;
            var screenY = (contentZoomFocus.Y - ContentOffsetY) * ContentScale;
            ContentScale = newScale;
            ContentOffsetX = contentZoomFocus.X - screenX / newScale;
            ContentOffsetY = contentZoomFocus.Y - screenY / newScale;
        }

        /// <summary>Scales the whole content into the control and puts it at the top left.</summary>
        public void ScaleToFit()
        {
            if (Content is not FrameworkElement content || content.ActualWidth <= 0 || content.ActualHeight <= 0) return;
            ContentScale = Math.Min(ActualWidth / content.ActualWidth, ActualHeight / content.ActualHeight);
            ContentOffsetX = 0;
            ContentOffsetY = 0;
        }

        static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ZoomPanControl)d).UpdateTransform();

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (oldContent is UIElement old) old.RenderTransform = Transform.Identity;
            UpdateTransform();
        }

        void UpdateTransform()
        {
            if (Content is not UIElement content) return;
            var matrix = Matrix.Identity;
            matrix.Translate(-ContentOffsetX, -ContentOffsetY);
            matrix.Scale(ContentScale, ContentScale);
            content.RenderTransform = new MatrixTransform(matrix);
        }

        /// <summary>The content keeps its own size, unclipped; the control shows what falls inside it.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(double.IsInfinity(constraint.Width) ? 0 : constraint.Width, double.IsInfinity(constraint.Height) ? 0 : constraint.Height);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (VisualChildrenCount > 0 && GetVisualChild(0) is UIElement child) child.Arrange(new Rect(child.DesiredSize));
            return arrangeBounds;
        }
    }
}

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
        public static readonly DependencyProperty StreamSourceProperty = DependencyProperty.Register(
            nameof(StreamSource), typeof(Stream), typeof(SvgViewbox),
            new PropertyMetadata(null, (d, e) => ((SvgViewbox)d).Load((Stream?)e.NewValue)));

        public SvgViewbox()
        {
            Child = DrawingCanvas;
        }

        public SvgDrawingCanvas DrawingCanvas { get; } = new();

        public WpfDrawingSettings Settings { get; set; } = new();

        public Stream? StreamSource
        {
            get => (Stream?)GetValue(StreamSourceProperty);
            set => SetValue(StreamSourceProperty, value);
        }

        /// <summary>Shows the SVG of the stream (null clears); the stream is read at once either way.</summary>
        public bool Load(Stream? svgStream, bool useCopyStream = false, bool useAsync = false)
        {
            if (svgStream == null)
            {
                DrawingCanvas.UnloadDiagrams();
                return false;
            }
            DrawingCanvas.RenderDiagrams(CreateDrawing(svgStream, Settings));
            return true;
        }

        protected virtual DrawingGroup CreateDrawing(Stream svgStream, WpfDrawingSettings settings)
        {
            using var reader = new FileSvgReader(settings);
            return reader.Read(svgStream);
        }
    }
}
