/*
 * Code-behind for the subject image picker window. The engine and subject id are injected as
 * dependency properties. Picking an image runs ImageSelectedCommand, which stores the id in
 * SelectedImageId and closes the window. Cancel stores null instead.
 */
using System.Windows;
using System.Windows.Input;
using Telbezo.Data;
using Telbezo.Data.Cqrs;

namespace Telbezo.Infrastructure.Images
{
    /// <summary>
    /// Interaction logic for ImagePickerForSubjectWindow.xaml
    /// </summary>
    public partial class ImagePickerForSubjectWindow
    {
        public ImagePickerForSubjectWindow()
        {
            // The command is created before InitializeComponent so that it already holds a value
            // when the markup is loaded.
            ImageSelectedCommand = new RelayCommand((id) => OnImageSelected(id as Uid));
            InitializeComponent();
        }

        /// <summary>
        /// The command parameter is cast with 'as', so a parameter that is not a Uid selects null.
        /// The window closes either way.
        /// </summary>
        private void OnImageSelected(Uid id)
        {
            SelectedImageId = id;
            Close();
        }

        public static readonly DependencyProperty EngineProperty = DependencyProperty.Register(
            nameof(Engine), typeof(ICmdQryEngine), typeof(ImagePickerForSubjectWindow), new PropertyMetadata(default));

        public static readonly DependencyProperty SubjectIdProperty = DependencyProperty.Register(
            nameof(SubjectId), typeof(Uid), typeof(ImagePickerForSubjectWindow), new PropertyMetadata(default));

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

        /// <summary>
        /// Read-only registration means only this window can set the command, through the private
        /// key.
        /// </summary>
        private static readonly DependencyPropertyKey ImageSelectedCommandPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ImageSelectedCommand), typeof(ICommand), typeof(ImagePickerForSubjectWindow),
                new PropertyMetadata(default));

        public static readonly DependencyProperty ImageSelectedCommandProperty =
            ImageSelectedCommandPropertyKey.DependencyProperty;

        /// <summary>
        /// SelectedImageId is also read-only from outside. It is written only by a selection or by
        /// Cancel, and callers read it once ShowDialog returns.
        /// </summary>
        private static readonly DependencyPropertyKey SelectedImageIdPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(SelectedImageId), typeof(Uid), typeof(ImagePickerForSubjectWindow),
                new PropertyMetadata(default));

        public static readonly DependencyProperty SelectedImageIdProperty =
            SelectedImageIdPropertyKey.DependencyProperty;

        public ICommand ImageSelectedCommand
        {
            get => (ICommand)GetValue(ImageSelectedCommandProperty);
            private set => SetValue(ImageSelectedCommandPropertyKey, value);
        }

        public Uid SelectedImageId
        {
            get => (Uid)GetValue(SelectedImageIdProperty);
            private set => SetValue(SelectedImageIdPropertyKey, value);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Clears any earlier selection so that the caller sees null as the signal for
            // cancellation.
            SelectedImageId = null;
            Close();
        }
    }
}
