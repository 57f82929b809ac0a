/*
 * Imports care standards from Markdown files into the data store and migrates the standards
 * database. Load turns each matching file into commands with StdMarkdownAnalyer and sends them
 * through the command engine; Migrate sends one MigrateStandardsDb command. Both keep the status
 * watch busy and report in Message.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Maintenance;
using Telbezo.Infrastructure;
using Telbezo.Module.Care.Standards;

namespace Telbezo.Module.Care;

public class LoadStandardsViewModel : ScreenTD
{
    private string _path = @"c:\motile\code\standards";
    private string _message;
    private DateTime _changeDate;

    private readonly ICmdQryEngine _cmdQryEngine;

    public LoadStandardsViewModel(ICmdQryEngine cmdQryEngine)
    {
        // The cut-off starts at midnight today, so only files written today are picked up until an
        // earlier date is set.
        _changeDate = DateTime.Today;
        _cmdQryEngine = cmdQryEngine;
    }

    public string Path
    {
        get => _path;
        set => SetProperty(ref _path, value, () => Path);
    }

    public string Message
    {
        get => _message;
        private set => SetProperty(ref _message, value, () => Message);
    }

    public DateTime ChangeDate
    {
        get => _changeDate;
        set => SetProperty(ref _changeDate, value, () => ChangeDate);
    }

    public async Task Load()
    {
        using (StatusWatch.SetBusy("load"))
        {
            // The search is recursive, and files are ordered by the first three characters of the
            // full path, then shorter paths first.
            var files = Directory.GetFiles(Path, "*.md", SearchOption.AllDirectories)
                .Where(x => File.GetLastWriteTime(x) >= ChangeDate)
                .OrderBy(x => x.Substring(0, 3))
                .ThenBy(x => x.Length)
                .ToList();

            // If Auftraege.md is among the files, its two companion files from the same folder are
            // appended even if they are older than ChangeDate, so they are imported after all
            // other files.
            var aufträge = files.Where(x => x.EndsWith("Auftraege.md", StringComparison.CurrentCultureIgnoreCase))
                .FirstOrDefault();
            if (!string.IsNullOrEmpty(aufträge))
            {
                var dir = new FileInfo(aufträge).DirectoryName;
                var klass = System.IO.Path.Combine(dir, "Auftraege_Klassifizierung.md");
                if (!files.Where(x => x.Equals(klass, StringComparison.CurrentCultureIgnoreCase)).Any())
                {
                    files.Add(klass);
                }

                var sort = System.IO.Path.Combine(dir, "Auftraege_Sortierung.md");
                if (!files.Where(x => x.Equals(sort, StringComparison.CurrentCultureIgnoreCase)).Any())
                {
                    files.Add(sort);
                }
            }

            Message = $"{files.Count()} Dateien gefunden.";

            int i = 0;
            foreach (var x in files)
            {
                i++;
                // Each file is prepended, so the newest entry is on top; for two files the text
                // reads "2: b", "1: a", "2 Dateien gefunden."
                Message = $"{i}: {x}{Environment.NewLine}{Message}";
                var analyzer = new StdMarkdownAnalyer();
                var commands = analyzer.ReadFile(x);
                // Commands from one file run concurrently, but the next file starts only after all
                // of them finish.
                await Task.WhenAll(commands.Select(x => _cmdQryEngine.ExecuteAsync(x)).ToArray());
            }

            Message = "done" + Environment.NewLine + (Message ?? string.Empty);
        }
    }

    public async Task Migrate()
    {
        using (StatusWatch.SetBusy("Migrate"))
        {
            Message = "Migrating Standards";

            var cmd = new MigrateStandardsDb();
            var result = await _cmdQryEngine.ExecuteAsync(cmd);

            Message = result.IsSuccess ? "done" : "failed: " + result.ErrorMessage;
        }
    }
}
