/*
 * Code-behind for a window that turns a file name into a preview source and a DocumentRef. Setting
 * FileName fires the static change callback, which starts the async OnFileNameChanged and logs it
 * if the task faults. That method clears the current provider, reads the file's bytes and
 * description, and rescales the bytes on a pool thread. It then goes back to the dispatcher to
 * publish the new ImageHrefProvider and DocumentRef, which are read-only from outside. Cancel sets
 * FileName to empty, which runs the callback again and leaves the provider null.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using MahApps.Metro.Controls;
using Telbezo.Common;
using Telbezo.Common.ImageProcessing;
using Telbezo.Data.Documents;
using Telbezo.Infrastructure.Documents;

namespace Telbezo.Infrastructure.Images;

public partial class SvgControlForFileNameWindow
{
    public DocumentRef? DocumentRef
    {
        get => (DocumentRef?)GetValue(DocumentRefProperty);
        private set => SetValue(DocumentRefPropertyKey, value);
    }

    public IImageHrefProvider? ImageHrefProvider
    {
        get => (IImageHrefProvider?)GetValue(ImageHrefProviderProperty);
        private set => SetValue(ImageHrefProviderPropertyKey, value);
    }

    public string? FileName
    {
        get => (string?)GetValue(FileNameProperty);
        set => SetValue(FileNameProperty, value);
    }

    public SvgControlForFileNameWindow()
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
        FileName = string.Empty;
        DocumentRef = null;
        Close();
    }

    private async Task OnFileNameChanged()
    {
        // The provider is cleared first so the old preview does not remain after a new or empty
        // file name; the early return leaves it null.
        ImageHrefProvider = null;
        if (string.IsNullOrEmpty(FileName)) return;
        
        // Read is awaited without ConfigureAwait, so the code after it resumes on the UI thread.
        // If Read fails, the task faults and the callback's continuation logs the error.
        DocumentFileReader df = new DocumentFileReader();   
        (byte[] data, IDocumentDescription description) = await df.Read(FileName);
        using MemoryStream ms = new();

        try
        {
            // Scaling runs on a pool thread. Because of ConfigureAwait(false), the code that
            // follows may also run off the UI thread.
            await Task.Run(() =>
            {
                try
                {
                    new ImageScaler().Scale(
                        data,
                        ms,
                        new ImageScalerSettings
                        {
                            ScaleValue = ImageScaleValue.One
                        });
                }
                catch (Exception e)
                {
                    this.Log().Error(e);
                }
            })
            .ConfigureAwait(false);
            data = ms.ToArray();
        }
        catch (Exception e)
        {
            this.Log().Error(e);
        }
        
        // Invoke is needed because this point may be reached on a pool thread after
        // ConfigureAwait(false), and the window's dependency properties must be set on its own
        // thread.
        Dispatcher.Invoke(() =>
        {
            ImageHrefProvider = new ImageHrefFromDataProvider(data);
            // If the description is not an ImageDescription, the as cast gives null, so
            // ImageDescription is null.
            DocumentRef = new DocumentRef { ImageDescription = description as ImageDescription };
        });
    }

    private static void OnFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        var window = (SvgControlForFileNameWindow)d;
        // The task is not awaited. The continuation runs only when the task faults, on the default
        // scheduler, and logs t.Exception, which is an AggregateException.
        window.OnFileNameChanged().ContinueWith(
            t => window.Log().Error(t.Exception!),
            CancellationToken.None,
            TaskContinuationOptions.OnlyOnFaulted,
            TaskScheduler.Default);
    }

    public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(
        nameof(FileName), typeof(string), typeof(SvgControlForFileNameWindow),
        new PropertyMetadata(default(string), OnFileNameChanged));

    private static readonly DependencyPropertyKey DocumentRefPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(DocumentRef), typeof(DocumentRef), typeof(SvgControlForFileNameWindow), new PropertyMetadata(default(DocumentRef)));

    /// <summary>
    /// This line must stay below the key it reads, because static initializers run in textual
    /// order.
    /// </summary>
    public static readonly DependencyProperty DocumentRefProperty = DocumentRefPropertyKey.DependencyProperty;
    
    private static readonly DependencyPropertyKey ImageHrefProviderPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(ImageHrefProvider), typeof(IImageHrefProvider), typeof(SvgControlForFileNameWindow), new PropertyMetadata(default(IImageHrefProvider)));

    private static readonly DependencyProperty ImageHrefProviderProperty = ImageHrefProviderPropertyKey.DependencyProperty;
}
