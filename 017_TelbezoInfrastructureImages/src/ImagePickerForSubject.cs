/*
 * Opens a modal window that lets the user choose an image belonging to one subject, and returns
 * the chosen image's Uid.
 */
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;

namespace Telbezo.Infrastructure.Images
{
    public class ImagePickerForSubject
    {
        private readonly ICmdQryEngine _engine;

        public ImagePickerForSubject(ICmdQryEngine engine)
        {
            _engine = engine;
        }

        public Uid GetImage(Uid subjectId, bool allowPdf, bool alwaysShowNew)
        {
            this.Log().Debug("GetImage 1");
            var window = CreateWindow(subjectId, allowPdf, alwaysShowNew);
            this.Log().Debug("GetImage 2");
            // Blocks until the window closes. The result is null if the user cancelled.
            window.ShowDialog();
            this.Log().Debug("GetImage 3");
            return window.SelectedImageId;
        }

        private ImagePickerForSubjectWindow CreateWindow(Uid subjectId, bool allowPdf, bool alwaysShowNew)
        {
            this.Log().Debug("CreateWindow 1");
            var res = new ImagePickerForSubjectWindow
            {
                Engine = _engine,
                SubjectId = subjectId
            };
            res.ImageSelector.AllowPdf = allowPdf;
            if (alwaysShowNew)
            {
                // Pre-ticks the window's includeNew checkbox. When alwaysShowNew is false, the
                // checkbox is left at whatever the markup sets.
                res.includeNew.IsChecked = true;
            }
            res.Owner = System.Windows.Application.Current.MainWindow;
            return res;
        }
    }
}
