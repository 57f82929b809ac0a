// Stand-in for Microsoft-WindowsAPICodePack-Shell: CommonOpenFileDialog hands on to the WPF
// dialogs (Microsoft.Win32.OpenFolderDialog for folders, OpenFileDialog for files). A file name
// need not exist yet, so a caller may pick where to write a file.
namespace Microsoft.WindowsAPICodePack.Dialogs;

public enum CommonFileDialogResult
{
    None = 0,
    Ok = 1,
    Cancel = 2,
}

public class CommonOpenFileDialog : IDisposable
{
    string[] _fileNames = [];

    public bool IsFolderPicker { get; set; }
    public bool Multiselect { get; set; }
    public string? DefaultFileName { get; set; }

    public string FileName => _fileNames.Length > 0 ? _fileNames[0] : throw new InvalidOperationException("No file was chosen.");

    public CommonFileDialogResult ShowDialog()
    {
        bool? shown;
        if (IsFolderPicker)
        {
            var dialog = new Microsoft.Win32.OpenFolderDialog { Multiselect = Multiselect };
            shown = dialog.ShowDialog();
            _fileNames = dialog.FolderNames;
        }
        else
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = Multiselect,
                FileName = DefaultFileName ?? string.Empty,
                CheckFileExists = false,
            };
            shown = dialog.ShowDialog();
            _fileNames = dialog.FileNames;
        }
        return shown == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
    }

    public void Dispose() { }
}
