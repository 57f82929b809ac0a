/*
 * Read-only info line for an image field: it shows the width, height and area taken from the
 * DocumentRef's image description, and it hides itself when there is nothing to show. It also sets
 * IsEmpty from whether a document id is attached.
 */
using System.Windows;

using Telbezo.Data.Documents;

namespace Telbezo.Module.Forms.Wpf.Controls
{
    public class FormImageShapeInfoControl : FormControlBase
    {
        static FormImageShapeInfoControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FormImageShapeInfoControl),
                new FrameworkPropertyMetadata(typeof(FormImageShapeInfoControl)));
        }

        public static readonly DependencyProperty DocumentRefProperty =
            DependencyProperty.Register(
                "DocumentRef",
                typeof(DocumentRef),
                typeof(FormImageShapeInfoControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal,
                    OnDocumentRefChanged));

        private static readonly DependencyPropertyKey InfoPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "Info",
                typeof(string),
                typeof(FormImageShapeInfoControl),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty InfoProperty =
            InfoPropertyKey.DependencyProperty;

        public FormImageShapeInfoControl()
        {
            // Starts collapsed and only becomes visible after a DocumentRef change produces text.
            Visibility = Visibility.Collapsed;
        }

        public DocumentRef DocumentRef
        {
            get => (DocumentRef)GetValue(DocumentRefProperty);
            set => SetValue(DocumentRefProperty, value);
        }

        public string Info
        {
            get => (string)GetValue(InfoProperty);
            private set => SetValue(InfoPropertyKey, value);
        }

        private static void OnDocumentRefChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var control = d as FormImageShapeInfoControl;
            control?.OnDocumentRefChanged();
        }

        private void OnDocumentRefChanged()
        {
            var text = string.Empty;

            // A PDF description, no description and a null reference all leave the text empty.
            if (DocumentRef != null
                && DocumentRef.DescriptionCase == DocumentRef.DescriptionOneofCase.ImageDescription)
            {
                var (width, height, area) = DocumentRef.ImageDescription.GetDimensions();
                // All-zero dimensions count as no information, so the control stays collapsed.
                if (width != 0.0 || height != 0.0 || area != 0.0)
                {
                    // Example: width 12.5, height 8 and area 100 give "12.5 cm x 8 cm, 100 cm²";
                    // the numbers are formatted with the current culture.
                    text = $"{width} cm x {height} cm, {area} cm²";
                }
            }

            Info = text;
            Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;

            // Set independently of the text, so a PDF document counts as filled even though the
            // control is hidden.
            IsEmpty = DocumentRef?.DocumentId == null;
        }
    }
}
