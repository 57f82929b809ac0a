/*
 * Code-behind for a window that holds a DocumentRef and an Engine and derives a read-only
 * ImageHrefProvider from Engine. Setting Engine runs OnEngineChanged through the property
 * metadata, and that replaces the provider. Ok closes the window and leaves DocumentRef as it is.
 * Cancel clears DocumentRef before closing, so a caller that reads it after the window closes gets
 * null when the user cancelled.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using MahApps.Metro.Controls;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images;

public partial class SvgControlForDocumentRefWindow
{
    public DocumentRef? DocumentRef
    {
        get => (DocumentRef?)GetValue(DocumentRefProperty);
        set => SetValue(DocumentRefProperty, value);
    }

    public ICmdQryEngine? Engine
    {
        get => (ICmdQryEngine?)GetValue(EngineProperty);
        set => SetValue(EngineProperty, value);
    }

    public IImageHrefProvider? ImageHrefProvider
    {
        get => (IImageHrefProvider?)GetValue(ImageHrefProviderProperty);
        private set => SetValue(ImageHrefProviderPropertyKey, value);
    }

    public SvgControlForDocumentRefWindow()
    {
        InitializeComponent();
    }
    
    
    [SuppressMessage("Usage", "VSTHRD100:Избегайте объявлений асинхронных методов void", Justification = "<Ожидание>")]
    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    [SuppressMessage("Usage", "VSTHRD100:Избегайте объявлений асинхронных методов void", Justification = "<Ожидание>")]
    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DocumentRef = null;
        Close();
    }

    private static void OnEngineChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is SvgControlForDocumentRefWindow window)
        {
            window.OnEngineChanged();
        }
    }

    private void OnEngineChanged()
    {
        // A null Engine gives a null provider. Any other Engine gets a new provider that wraps it,
        // so the old provider is replaced, not updated.
        ImageHrefProvider = Engine == null ? null : new ImageHrefFromEngineProvider(Engine);
    }

    public static readonly DependencyProperty DocumentRefProperty = DependencyProperty.Register(
        nameof(DocumentRef), typeof(DocumentRef), typeof(SvgControlForDocumentRefWindow), new PropertyMetadata(default(DocumentRef)));

    public static readonly DependencyProperty EngineProperty = DependencyProperty.Register(
        nameof(Engine), typeof(ICmdQryEngine), typeof(SvgControlForDocumentRefWindow),
        new PropertyMetadata(default(ICmdQryEngine), OnEngineChanged));

    /// <summary>
    /// The private setter can only write through this key, so only this class can assign
    /// ImageHrefProvider and outside code sees it as read-only.
    /// </summary>
    private static readonly DependencyPropertyKey ImageHrefProviderPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(ImageHrefProvider), typeof(IImageHrefProvider), typeof(SvgControlForDocumentRefWindow), new PropertyMetadata(default(IImageHrefProvider)));

    /// <summary>
    /// Static initializers run in textual order, so this field must stay below the key it reads;
    /// above it, the key would still be null.
    /// </summary>
    private static readonly DependencyProperty ImageHrefProviderProperty = ImageHrefProviderPropertyKey.DependencyProperty;
}
