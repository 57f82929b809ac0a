/*
 * Form field that shows one stored image and lets the user pick, remove or edit it. The bound
 * DocumentRef is the central state: each time it is replaced, the three commands' can-execute
 * state is refreshed, IsEmpty is recomputed and the bitmap is reloaded through the query engine.
 * Picking an image needs Engine and a non-empty SubjectId to be set first; it queries the
 * description of the picked document and replaces DocumentRef with a new object carrying an
 * increased DescriptionVersion. Editing in the toolbox window works on a copy and writes it back
 * only when the control is not read-only.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Images;

namespace Telbezo.Module.Forms.Wpf.Controls
{
    /// <summary>
    /// Steuert das Editieren und Anzeigen von einem Bild auf einem Erfassungsblatt.
    /// </summary>
    public class FormImageControl : FormControlBase
    {
        /// <summary>
        /// Changing the engine re-checks the select command and reloads the image, because both
        /// depend on it.
        /// </summary>
        public static readonly DependencyProperty EngineProperty =
            DependencyProperty.Register(
                "Engine",
                typeof(ICmdQryEngine),
                typeof(FormImageControl),
                new PropertyMetadata(null, OnEngineChanged));

        /// <summary>
        /// Journaled; its callback drives the command state, IsEmpty and the displayed bitmap.
        /// Replacing the object fires the callback, but changing its members in place does not.
        /// </summary>
        public static readonly DependencyProperty DocumentRefProperty =
            DependencyProperty.Register(
                "DocumentRef",
                typeof(DocumentRef),
                typeof(FormImageControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal,
                    OnDocumentRefChanged));

        private static readonly DependencyPropertyKey SelectImageCommandPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "SelectImageCommand",
                typeof(ICommand),
                typeof(FormImageControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty SelectImageCommandProperty =
            SelectImageCommandPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey DeleteImageCommandPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "DeleteImageCommand",
                typeof(ICommand),
                typeof(FormImageControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty DeleteImageCommandProperty =
            DeleteImageCommandPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ToolboxImageCommandPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "ToolboxImageCommand",
                typeof(ICommand),
                typeof(FormImageControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ToolboxImageCommandProperty =
            ToolboxImageCommandPropertyKey.DependencyProperty;

        /// <summary>
        /// Needed by the select command's check and sent along with image queries.
        /// </summary>
        public static readonly DependencyProperty SubjectIdProperty =
            DependencyProperty.Register(
                "SubjectId",
                typeof(Uid),
                typeof(FormImageControl),
                new PropertyMetadata(null, OnSubjectIdChanged));

        /// <summary>
        /// Bitmap loaded by SetBitmapImage; it is null when there is no engine, no document or no
        /// result.
        /// </summary>
        private static readonly DependencyPropertyKey ImagePropertyKey =
            DependencyProperty.RegisterReadOnly(
                "Image",
                typeof(BitmapImage),
                typeof(FormImageControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ImageProperty =
            ImagePropertyKey.DependencyProperty;

        /// <summary>
        /// Size given to the DocumentRefs created by picking an image; it stays Normal unless it is
        /// set.
        /// </summary>
        public static readonly DependencyProperty DefaultDocumentSizeProperty =
            DependencyProperty.Register(
                "DefaultDocumentSize",
                typeof(DocumentSize),
                typeof(FormImageControl),
                new PropertyMetadata(DocumentSize.Normal));

        /// <summary>
        /// Blocks select and delete and stops toolbox edits from being written back, but the
        /// toolbox can still be opened for viewing.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(FormImageControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Held as RelayCommand rather than ICommand, so the callbacks can raise
        /// OnCanExecuteChanged; the same instances are published through the read-only command
        /// properties.
        /// </summary>
        private readonly RelayCommand _selectImageCommand;

        private readonly RelayCommand _deleteImageCommand;

        private readonly RelayCommand _toolboxImageCommand;

        static FormImageControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FormImageControl),
                new FrameworkPropertyMetadata(typeof(FormImageControl)));
        }

        public FormImageControl()
        {
            _selectImageCommand = new RelayCommand(
                async _ => await ChooseImageAsDocumentRef(),
                _ =>
                {
                    if (IsReadOnly)
                    {
                        return false;
                    }

                    // Select is offered only while no document is attached and both Engine and
                    // SubjectId are present, so an attached image has to be deleted first.
                    return DocumentRef?.DocumentId == null && Engine != null && !SubjectId.IsNullOrEmpty();
                });

            SelectImageCommand = _selectImageCommand;

            _deleteImageCommand = new RelayCommand(
                _ => DeleteImage(),
                _ => !IsReadOnly && DocumentRef?.DocumentId != null);

            DeleteImageCommand = _deleteImageCommand;

            _toolboxImageCommand = new RelayCommand(
                _ => OpenToolbox(), 
                _ => DocumentRef?.DocumentId != null);

            ToolboxImageCommand = _toolboxImageCommand;
        }

        public ICmdQryEngine Engine
        {
            get => (ICmdQryEngine)GetValue(EngineProperty);
            set => SetValue(EngineProperty, value);
        }

        public Uid SubjectId
        {
            get => (Uid)GetValue(SubjectIdProperty);
            set => SetValue(SubjectIdProperty, value);
        }

        public DocumentRef DocumentRef
        {
            get => (DocumentRef)GetValue(DocumentRefProperty);
            set => SetValue(DocumentRefProperty, value);
        }

        public BitmapImage Image
        {
            get => (BitmapImage)GetValue(ImageProperty);
            set => SetValue(ImagePropertyKey, value);
        }

        public ICommand SelectImageCommand
        {
            get => (ICommand)GetValue(SelectImageCommandProperty);
            private set => SetValue(SelectImageCommandPropertyKey, value);
        }

        public ICommand DeleteImageCommand
        {
            get => (ICommand)GetValue(DeleteImageCommandProperty);
            private set => SetValue(DeleteImageCommandPropertyKey, value);
        }

        public ICommand ToolboxImageCommand
        {
            get => (ICommand)GetValue(ToolboxImageCommandProperty);
            private set => SetValue(ToolboxImageCommandPropertyKey, value);
        }

        public DocumentSize DefaultDocumentSize
        {
            get => (DocumentSize)GetValue(DefaultDocumentSizeProperty);
            set => SetValue(DefaultDocumentSizeProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        private void DeleteImage()
        {
            if (DocumentRef != null)
            {
                // The existing object is changed in place, so the dependency property sees no new
                // value and fires no callback; Size and DescriptionVersion are kept.
                DocumentRef.DocumentId = null;
                DocumentRef.ImageDescription = null;
                // Called by hand for that reason, to refresh the commands and IsEmpty and to clear
                // the bitmap.
                OnDocumentRefChanged();
            }
        }

        private async Task ChooseImageAsDocumentRef()
        {
            this.Log().Debug("ChooseImageAsDocumentRef");
            // Repeats the command's check, so a call while a document is attached does nothing.
            if (DocumentRef?.DocumentId == null)
            {
                var imagePicker = new ImagePickerForSubject(Engine);
                var docId = imagePicker.GetImage(SubjectId, false, true);
                this.Log().Debug($"ChooseImageAsDocumentRef: GetImage {docId}");
                // A null result from the picker leaves DocumentRef unchanged.
                if (docId != null)
                {
                    var query = new GetDescriptionQuery { DocumentId = docId };
                    var qr = await Engine.QueryAsync(query);
                    // A null query result leaves the new reference without an ImageDescription
                    // instead of failing.
                    var r = qr != null ? query.UnpackOne(qr) : null;
                    // Continues the version count of the previous reference: after a delete that
                    // left version 2, the new reference gets 3, and with no reference at all it
                    // starts at 1.
                    var version = (DocumentRef?.DescriptionVersion ?? 0) + 1;
                    // Assigning a new object goes through the dependency property, so the change
                    // callback refreshes the commands, IsEmpty and the bitmap.
                    DocumentRef = new DocumentRef
                    {
                        DocumentId = docId,
                        Size = DefaultDocumentSize,
                        ImageDescription = r?.ImageDescription,
                        DescriptionVersion = version
                    };
                }
            }
        }

        private void OpenToolbox()
        {
            // The window gets a copy, so edits made there do not touch the bound reference unless
            // they are written back below.
            var win = new SvgControlForDocumentRefWindow
            {
                DocumentRef = new DocumentRef(DocumentRef),
                Engine = Engine
            };

            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();
            // Results are dropped when the control is read-only or when the window leaves its
            // reference null.
            if (!IsReadOnly && win.DocumentRef != null)
            {
                // Neues Zeichnung
                win.DocumentRef.DescriptionVersion = DocumentRef.DescriptionVersion + 1;
                // Neu setzen
                DocumentRef = null;
                // Setting null first makes the property change twice, so the change callback runs
                // even if the copy compares equal to the current value; the final value is again a
                // fresh copy.
                DocumentRef = new DocumentRef(win.DocumentRef);
            }
        }

        /// <summary>
        /// Runs fire-and-forget from the change callbacks, and the bitmap is assigned when the
        /// query completes.
        /// </summary>
        private async void SetBitmapImage()
        {
            if (Engine == null || DocumentRef?.DocumentId == null)
            {
                Image = null;
                return;
            }

            var query = new GetImageQuery
            {
                Id = DocumentRef.DocumentId,
                Size = DocumentRef.Size,
                SubjectId = SubjectId
            };
            // Adds whichever description the reference holds, image or PDF; when neither is set,
            // the query is sent without one.
            switch (DocumentRef.DescriptionCase)
            {
                case DocumentRef.DescriptionOneofCase.ImageDescription:
                    query.ImageDescription = DocumentRef.ImageDescription;
                    break;
                case DocumentRef.DescriptionOneofCase.PdfDescription:
                    query.PdfDescription = DocumentRef.PdfDescription;
                    break;
            }

            var qr = await Engine.QueryAsync(query);
            // A missing step, either no query result or no unpacked result, leaves Image null.
            var r = qr?.UnpackOne<GetImageResult>();
            Image = r?.GetBitmap();
        }

        private static void OnDocumentRefChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var control = d as FormImageControl;
            control?.OnDocumentRefChanged();
        }

        /// <summary>
        /// All three commands are notified here, because their can-execute checks depend on
        /// DocumentRef.
        /// </summary>
        private void OnDocumentRefChanged()
        {
            _selectImageCommand.OnCanExecuteChanged();
            _deleteImageCommand.OnCanExecuteChanged();
            _toolboxImageCommand.OnCanExecuteChanged();
            // Empty exactly while no document id is attached, whatever else the reference holds.
            IsEmpty = DocumentRef?.DocumentId == null;
            SetBitmapImage();
        }

        private static void OnEngineChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var control = d as FormImageControl;
            if (control != null)
            {
                // Only the select command reads Engine in its check, so the other two commands are
                // not notified.
                control._selectImageCommand.OnCanExecuteChanged();
                control.SetBitmapImage();
            }
        }

        private static void OnSubjectIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var control = d as FormImageControl;
            // Only the select command's check reads SubjectId, and the image is not reloaded here.
            control?._selectImageCommand.OnCanExecuteChanged();
        }
    }
}
