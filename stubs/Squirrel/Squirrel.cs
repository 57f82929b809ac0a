// Stand-in for Squirrel (Clowd.Squirrel): CheckForUpdate reads the update source's RELEASES file
// (a folder or an http address) and lists the full packages newer than the running program;
// UpdateApp unpacks the newest into app-VERSION beside the program's folder, as Squirrel lays
// versions out; FullInstall unpacks the newest full package listed, newer or not. RestartApp
// starts the program anew. SquirrelAwareApp.HandleEvents runs the callback for a --squirrel-*
// argument. No shortcuts are made here: the tools' Create/RemoveShortcutForThisExe do nothing
// (shortcuts belong to the Squirrel installer, which is not here).
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;

namespace Squirrel
{
    public sealed class SemanticVersion : IComparable<SemanticVersion>, IEquatable<SemanticVersion>
    {
        readonly Version _version;

        public SemanticVersion(Version version)
        {
            _version = new Version(version.Major, version.Minor, Math.Max(version.Build, 0));
        }

        public static bool TryParse(string? text, out SemanticVersion version)
        {
            version = null!;
            if (string.IsNullOrWhiteSpace(text) || !Version.TryParse(text.Trim().Split('-', '+')[0], out var parsed)) return false;
            version = new SemanticVersion(parsed);
            return true;
        }

        public Version Version => _version;

        public int CompareTo(SemanticVersion? other) => other is null ? 1 : _version.CompareTo(other._version);
        public bool Equals(SemanticVersion? other) => other is not null && _version.Equals(other._version);
        public override bool Equals(object? obj) => Equals(obj as SemanticVersion);
        public override int GetHashCode() => _version.GetHashCode();
        public override string ToString() => _version.ToString(3);

        public static bool operator ==(SemanticVersion? a, SemanticVersion? b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(SemanticVersion? a, SemanticVersion? b) => !(a == b);
        public static bool operator <(SemanticVersion? a, SemanticVersion? b) => Comparer<SemanticVersion?>.Default.Compare(a, b) < 0;
        public static bool operator >(SemanticVersion? a, SemanticVersion? b) => Comparer<SemanticVersion?>.Default.Compare(a, b) > 0;
        public static bool operator <=(SemanticVersion? a, SemanticVersion? b) => !(a > b);
        public static bool operator >=(SemanticVersion? a, SemanticVersion? b) => !(a < b);
    }

    public class ReleaseEntry(string filename, SemanticVersion version)
    {
        public string Filename { get; } = filename;
        public SemanticVersion Version { get; } = version;
    }

    public class UpdateInfo(List<ReleaseEntry> releasesToApply)
    {
        public List<ReleaseEntry> ReleasesToApply { get; } = releasesToApply;
    }

    public enum UpdaterIntention { Install, Update }

    [Flags]
    public enum ShortcutLocation { StartMenu = 1, Desktop = 2 }

    public interface IAppTools
    {
        void CreateShortcutForThisExe(ShortcutLocation location = ShortcutLocation.StartMenu | ShortcutLocation.Desktop);
        void RemoveShortcutForThisExe(ShortcutLocation location = ShortcutLocation.StartMenu | ShortcutLocation.Desktop);
    }

    public sealed class UpdateManager : IDisposable
    {
        /// <summary>The application id names no folder here: versions go beside the program's folder.</summary>
        public UpdateManager(string urlOrPath, string? applicationIdOverride = null)
        {
            UpdateUrlOrPath = urlOrPath;
        }

        string UpdateUrlOrPath { get; }

        /// <summary>The running program's version.</summary>
        public SemanticVersion CurrentlyInstalledVersion(string? executable = null) =>
            new((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version ?? new Version(0, 0, 0));

        UpdateInfo? _lastCheck;

        /// <summary>
        /// RELEASES lines are "SHA1 FILENAME SIZE"; FILENAME is NAME-VERSION-full.nupkg. Install lists
        /// every full package, Update only those newer than the running program.
        /// </summary>
        public async Task<UpdateInfo> CheckForUpdate(bool ignoreDeltaUpdates = false, Action<int>? progress = null, UpdaterIntention intention = UpdaterIntention.Update)
        {
            var current = CurrentlyInstalledVersion();
            var releases = new List<ReleaseEntry>();
            foreach (var line in (await ReadText("RELEASES")).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var name = parts.Length >= 2 ? parts[1] : string.Empty;
                if (!name.EndsWith("-full.nupkg", StringComparison.OrdinalIgnoreCase)) continue;
                var stem = name[..^"-full.nupkg".Length];
                if (SemanticVersion.TryParse(stem[(stem.LastIndexOf('-') + 1)..], out var version) && (version > current || intention == UpdaterIntention.Install))
                    releases.Add(new ReleaseEntry(name, version));
            }
            progress?.Invoke(100);
            return _lastCheck = new UpdateInfo(releases.OrderBy(x => x.Version).ToList());
        }

        /// <summary>Unpacks the newest release's lib folder into app-VERSION; null when there is none.</summary>
        public async Task<ReleaseEntry?> UpdateApp(Action<int>? progress = null)
        {
            var newest = await Unpack((_lastCheck ?? await CheckForUpdate()).ReleasesToApply.LastOrDefault());
            progress?.Invoke(100);
            return newest;
        }

        /// <summary>Unpacks the newest full package the source lists, as an install does.</summary>
        public async Task FullInstall(bool silentInstall = false, Action<int>? progress = null)
        {
            await Unpack((await CheckForUpdate(intention: UpdaterIntention.Install)).ReleasesToApply.LastOrDefault());
            progress?.Invoke(100);
        }

        async Task<ReleaseEntry?> Unpack(ReleaseEntry? newest)
        {
            if (newest != null)
            {
                var target = Path.Combine(AppContext.BaseDirectory, "..", "app-" + newest.Version);
                using var package = new ZipArchive(await ReadStream(newest.Filename));
                foreach (var entry in package.Entries.Where(e => e.Name.Length > 0 && e.FullName.StartsWith("lib/", StringComparison.Ordinal)))
                {
                    var file = Path.Combine(target, string.Join('/', entry.FullName.Split('/').Skip(2)));
                    Directory.CreateDirectory(Path.GetDirectoryName(file)!);
                    entry.ExtractToFile(file, true);
                }
            }
            return newest;
        }

        async Task<string> ReadText(string name) => await new StreamReader(await ReadStream(name)).ReadToEndAsync();

        async Task<Stream> ReadStream(string name)
        {
            if (!Uri.TryCreate(UpdateUrlOrPath, UriKind.Absolute, out var uri) || uri.IsFile)
                return File.OpenRead(Path.Combine(UpdateUrlOrPath, name));
            var response = await Sources.HttpClientFileDownloader.Client.GetAsync(UpdateUrlOrPath.TrimEnd('/') + "/" + name);
            response.EnsureSuccessStatusCode();
            var buffer = new MemoryStream();
            await response.Content.CopyToAsync(buffer);
            buffer.Position = 0;
            return buffer;
        }

        public static void RestartApp(string? exeToStart = null, string? arguments = null)
        {
            var exe = exeToStart ?? Environment.ProcessPath;
            if (exe != null) Process.Start(new ProcessStartInfo(exe, arguments ?? string.Empty) { UseShellExecute = true });
            Environment.Exit(0);
        }

        public void Dispose() { }
    }

    public static class SquirrelAwareApp
    {
        /// <summary>
        /// Calls the callback for "--squirrel-install/uninstall VERSION" and then ends the program,
        /// as Squirrel does; other arguments go on with the program.
        /// </summary>
        public static void HandleEvents(
            Action<SemanticVersion, IAppTools>? onInitialInstall = null,
            Action<SemanticVersion, IAppTools>? onAppUninstall = null)
        {
            var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            if (args.Length >= 2 && SemanticVersion.TryParse(args[1], out var version))
            {
                var handler = args[0] switch
                {
                    "--squirrel-install" => onInitialInstall,
                    "--squirrel-uninstall" => onAppUninstall,
                    _ => null,
                };
                if (handler != null)
                {
                    handler(version, new AppTools());
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>Shortcuts belong to the Squirrel installer, which is not here: they are left as they are.</summary>
        sealed class AppTools : IAppTools
        {
            public void CreateShortcutForThisExe(ShortcutLocation location) { }
            public void RemoveShortcutForThisExe(ShortcutLocation location) { }
        }
    }
}

namespace Squirrel.Sources
{
    public class HttpClientFileDownloader
    {
        internal static readonly HttpClient Client = new();

        public async Task<string> DownloadString(string url, string? authorization = null, string? accept = null)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (authorization != null) request.Headers.Authorization = AuthenticationHeaderValue.Parse(authorization);
            if (accept != null) request.Headers.Accept.ParseAdd(accept);
            using var response = await Client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
