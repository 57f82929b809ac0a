using System.Runtime.InteropServices;

namespace Telbezo.Infrastructure;

public enum KnownFolder
{
    Downloads
}

/// <summary>
/// The path of a Windows known folder (SHGetKnownFolderPath); the user's profile folder joined with
/// the folder's name where the shell cannot answer.
/// </summary>
public static class KnownFolders
{
    private static readonly Dictionary<KnownFolder, Guid> Ids = new()
    {
        [KnownFolder.Downloads] = new Guid("374DE290-123F-4565-9164-39C4925E467B")
    };

    public static string GetPath(KnownFolder folder)
    {
        try
        {
            if (SHGetKnownFolderPath(Ids[folder], 0, IntPtr.Zero, out var path) == 0)
                return path;
        }
        catch (DllNotFoundException)
        {
        }

        return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), folder.ToString());
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, PreserveSig = true)]
    private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid id, uint flags, IntPtr token, out string path);
}
