/*
 * Shows a file dialog and returns the chosen file's bytes as a MemoryStream, together with its
 * path and a document description. The result is the default tuple when nothing is chosen.
 */
using System.IO;
using System.Linq;
using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images
{
    public class ImagePicker
    {
        public async Task<(MemoryStream stream, string fileName, IDocumentDescription description)> GetImage(bool allowPdf)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog { Multiselect = false, RestoreDirectory = true };
            var masks = new Dictionary<string, string>()
            {
                { "Dokument", "*.jpg; *.jpeg; *.png; *.pdf" },
                { "Bild-Datei", "*.jpg; *.jpeg; *.png" },
                { "Pdf-Datei", "*.pdf" }
            };
            // With PDFs allowed, all three filter entries are joined, giving
            // "Dokument|...|Bild-Datei|...|Pdf-Datei|*.pdf". Otherwise only the second entry, the
            // image-only one, is used.
            if (allowPdf)
            {
                openFileDialog.Filter = string.Join("|", masks.Select(x => $"{x.Key}|{x.Value}"));
            }
            else
            {
                openFileDialog.Filter = $"{masks.ElementAt(1).Key}|{masks.ElementAt(1).Value}";
            }
            if (openFileDialog.ShowDialog() == true)
            {
                if (string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    return default;
                }
                var file = new FileInfo(openFileDialog.FileName);
                // PDFs are read directly by DocumentFileReader, which also supplies the
                // description.
                if (string.Equals(".pdf", file.Extension, StringComparison.OrdinalIgnoreCase))
                {
                    var (bytes, description) = await new Documents.DocumentFileReader().Read(file.FullName);
                    return (new MemoryStream(bytes), file.FullName, description);
                }
                {
                    // This block runs only for non-PDF files. The preview window can change the
                    // file name, so the bytes are read from window.FileName rather than from the
                    // dialog's file name. An empty name means the user backed out.
                    var window = CreateWindow(openFileDialog.FileName);
                    window.ShowDialog();
                    if (!string.IsNullOrEmpty(window.FileName))
                    {
                        var bytes = File.ReadAllBytes(window.FileName);
                        return (new MemoryStream(bytes), window.FileName, window.DocumentRef?.Description);
                    }
                }
            }
            return default;
        }

        private SvgControlForFileNameWindow CreateWindow(string fileName)
        {
            var res = new SvgControlForFileNameWindow()
            {
                FileName = fileName,
                Owner = System.Windows.Application.Current.MainWindow
            };
            return res;
        }
    }
}
