/*
 * Exports tenant data to a length-delimited protobuf dump file plus per-subject document files,
 * and imports such a dump back. Dump pages through DumpQuery results, writes each row to the dump
 * and fetches each referenced document not already on disk. UnDump replays the file in batches of
 * up to 500 rows. It does a plain import when no tenant exists, and otherwise a merge that keeps
 * out duplicate identities, the dumped tenant and branch, and the seed subject. InitTenantInfo
 * loads the tenant id, tenant name and branch id once and shares them with all operations.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Cqrs.SubjectIndexes;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Org;
using Telbezo.Infrastructure.Data;

namespace Telbezo.Infrastructure.Services;

public class DumpController
{
    private readonly ICmdQryEngine _cmdQryEngine;

    /// <summary>
    /// Tenant name. It prefixes every dump file name and is what CanUnDump matches file names
    /// against; it stays null when no tenant exists.
    /// </summary>
    private string _tenant;

    /// <summary>
    /// Id of the existing tenant; a non-null, non-empty value switches UnDump into merge mode.
    /// </summary>
    private Uid _tenantId;

    /// <summary>
    /// Doubles as the loaded flag in InitTenantInfo; it stays null until a tenant has been found.
    /// </summary>
    private Uid _branchId;

    /// <summary>
    /// Serialises the first load of tenant info across concurrent callers.
    /// </summary>
    private readonly AsyncLock _lock;

    public DumpController(ICmdQryEngine cmdQueryEngine)
    {
        _cmdQryEngine = cmdQueryEngine;
        _lock = new AsyncLock();
    }

    public Task Dump()
    {
        return Dump(new DumpQuery { From = LocalDate.MinValue });
    }

    public Task DumpSubject(Guid subjectId)
    {
        return Dump(new DumpQuery { SubjectId = subjectId.ToUidEx() });
    }

    public Task DumpId(Guid id)
    {
        return Dump(new DumpQuery { Id = id.ToUidEx() });
    }

    public Task DumpBranch(Guid subjectId)
    {
        return Dump(new DumpQuery { BranchId = subjectId.ToUidEx() });
    }

    private async Task Dump(DumpQuery qry)
    {
        await InitTenantInfo();
        int skip = 0;
        // Pages hold 10000 rows: skip goes 0, 10000, 20000 and so on until a query returns no
        // rows.
        qry.Take = 10000;
        // The name is the tenant, then the branch, subject or object id when the query filters by
        // one, then local time to the minute. The whole-dump overload gets the tenant-only form.
        string fileName = qry.WhereCase switch
        {
            DumpQuery.WhereOneofCase.BranchId => $"{_tenant}_{qry.BranchId.ToGuidString()}_{DateTime.Now:yyyyMMddHHmm}",
            DumpQuery.WhereOneofCase.SubjectId => $"{_tenant}_{qry.SubjectId.ToGuidString()}_{DateTime.Now:yyyyMMddHHmm}",
            DumpQuery.WhereOneofCase.TenantId => $"{_tenant}_{DateTime.Now:yyyyMMddHHmm}",
            DumpQuery.WhereOneofCase.Id => $"{_tenant}_{qry.Id.ToGuidString()}_{DateTime.Now:yyyyMMddHHmm}",
            _ => $"{_tenant}_{DateTime.Now:yyyyMMddHHmm}",
        };
        // Created in the current working directory; a second dump with the same name in the same
        // minute overwrites the first.
        using var file = File.CreateText(fileName + ".dmp");
        while (true)
        {
            this.Log().Info($"Dump {skip}");
            qry.Skip = skip;
            DumpQueryResult[] dqr = await _cmdQryEngine.QueryEx(qry);
            if (!dqr.Any())
            {
                this.Log().Info("Dump done");
                break;
            }
            foreach (DumpQueryResult row in dqr)
            {
                // Each row is length-prefixed so UnDump and ReadTenantAndBranchId can read rows
                // back one at a time with ParseDelimitedFrom.
                row.WriteDelimitedTo(file.BaseStream);
                foreach (DumpQueryDocument document in row.Documents)
                {
                    // Documents go into a directory named after their subject, relative to the
                    // working directory.
                    string directory = document.SubjectId.ToGuidString();
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    string documentFileName = $"{directory}\\{document.DocumentId.ToGuidString()}.{DocumentTypeHelper.GetFileExtension(document.Type)}";
                    // Existing files are not fetched again, so a repeated dump downloads only the
                    // documents it lacks.
                    if (!File.Exists(documentFileName))
                    {
                        var dqry = new GetDocumentQuery
                        {
                            Id = document.DocumentId,
                            SubjectId = document.SubjectId
                        };
                        var dres = await _cmdQryEngine.QueryOneEx(dqry);
                        // A null result or an empty document produces no file, so that document is
                        // requested again on the next dump.
                        if (dres?.Document.Length > 0)
                        {
                            using var documentFile = File.CreateText(documentFileName);
                            // The raw document bytes go straight to the underlying stream,
                            // bypassing the writer's text encoding.
                            dres.Document.WriteTo(documentFile.BaseStream);
                            documentFile.Flush();
                            documentFile.Close();
                        }
                    }
                }
            }
            skip += qry.Take;
        }
    }

    /// <summary>
    /// Scans the dump from the start for the first Tenant row and the first Branch row. It stops
    /// once both are found or at end of file; either id stays null if its row is absent.
    /// </summary>
    private void ReadTenantAndBranchId(string fileName, out Uid tenantId, out Uid branchId)
    {
        tenantId = null;
        branchId = null;
        using var src = File.OpenRead(fileName);
        do
        {
            var row = DumpQueryResult.Parser.ParseDelimitedFrom(src);
            if (row.DoInfo == Tenant.DoInfo)
            {
                var t = new Tenant();
                t.MergeFrom(row.Value);
                tenantId = t.SubjectId;
                if (branchId != null)
                {
                    break;
                }
            }
            if (row.DoInfo == Branch.DoInfo)
            {
                var b = new Branch();
                b.MergeFrom(row.Value);
                branchId = b.SubjectId;
                if (tenantId != null)
                {
                    break;
                }
            }
        }
        while (src.Position != src.Length);
    }

    public async Task UnDump(string fileName, Action<string> logger)
    {
        await InitTenantInfo();
        Uid dumpedBranchId = null;
        Uid dumpedTenantId = null;
        // Merge mode depends on an existing tenant; without one, rows are imported unchanged
        // through UnDumpCommand.
        bool isMerge = _tenantId != null && _tenantId != Uid.Empty;
        // Existing identity texts mapped to their ids, used only in merge mode to detect clashes.
        // Add throws if the index returns the same text twice.
        SortedDictionary<string, Uid> identity = new();
        if (isMerge)
        {
            var x = new GetAllEntriesQuery(SubjectIndexTypes.Identity);
            var ex = await _cmdQryEngine.QueryAsync(x);
            foreach (IdWithText y in x.UnpackMany(ex))
            {
                identity.Add(y.Value, y.Id);
            }
            // The dump's own tenant and branch ids are read first so the merge command can be told
            // to ignore them.
            ReadTenantAndBranchId(fileName, out dumpedTenantId, out dumpedBranchId);
        }
        using (var src = File.OpenRead(fileName))
        {
            do
            {
                List<DumpQueryResult> dumps = new ();
                // Progress is the share of bytes read: position 250 of a 1000-byte file logs 25 %.
                string msg = $"UnDump: {(int)(src.Position / (double)src.Length * 100)} %";
                this.Log().Info(msg);
                logger?.Invoke(msg);
                // Up to 500 rows form one batch. The break at end of file ends this loop, and the
                // outer loop's condition then ends the import.
                for (int i = 0; i < 500; ++i)
                {
                    var row = DumpQueryResult.Parser.ParseDelimitedFrom(src);
                    if (isMerge && row.DoInfo == Identification.DoInfo)
                    {
                        var id = new Identification();
                        id.MergeFrom(row.Value);
                        // An identity that already exists locally is blanked, so the imported
                        // subject does not carry a duplicate identity.
                        if (!string.IsNullOrEmpty(id.Identity) && identity.ContainsKey(id.Identity))
                        {
                            id.Identity = string.Empty;
                            row.Value = id.ToByteString();
                        }
                    }
                    // Seed-subject rows are never merged as data. A row with documents is sent
                    // alone with its subject, value and type cleared, so only its documents
                    // remain; a row without documents is dropped.
                    if (isMerge && row.SubjectId == InitialSeedHelper.SubjectUIdDaniel)
                    {
                        if (row.Documents.Any())
                        {
                            row.SubjectId = Uid.Empty;
                            row.SubjectTextId = Uid.Empty;
                            row.Value = ByteString.Empty;
                            row.DoInfo = null;
                            var cmd = new UnDumpCommand();
                            cmd.Dumps.Add(row);
                            var r = await _cmdQryEngine.ExecuteAsync(cmd);
                            // A failure here is only passed to the logger, and the import goes on.
                            if (!r.IsSuccess)
                            {
                                logger?.Invoke(r.ErrorMessage);
                            }
                        }
                    }
                    else
                    {
                        dumps.Add(row);
                    }
                    if (src.Position == src.Length)
                    {
                        break;
                    }
                }
                if (dumps.Any())
                {
                    ICmd cmd;
                    if (isMerge)
                    {
                        var c = new UnDumpMergeCommand
                        {
                            TenantId = _tenantId,
                            BranchId = _branchId
                        };
                        c.Dumps.AddRange(dumps);
                        // TenantId and BranchId name the local targets. The dump's tenant id, the
                        // dump's branch id and the seed subject's id are listed as ids for the
                        // merge to ignore.
                        if (dumpedTenantId != null)
                        {
                            c.IgnoreIds.Add(dumpedTenantId);
                        }
                        if (dumpedBranchId != null)
                        {
                            c.IgnoreIds.Add(dumpedBranchId);
                        }
                        c.IgnoreIds.Add(InitialSeedHelper.SubjectIdDaniel.ToUidEx());
                        cmd = c;
                    }
                    else
                    {
                        var c = new UnDumpCommand();
                        c.Dumps.AddRange(dumps);
                        cmd = c;
                    }
                    // A failing batch is logged and ends the import with the failure, so the caller
                    // does not take it for complete.
                    try
                    {
                        var r = await _cmdQryEngine.ExecuteAsync(cmd);
                        if (!r.IsSuccess)
                        {
                            throw new InvalidOperationException(r.ErrorMessage);
                        }
                    }
                    catch (Exception e)
                    {
                        this.Log().Error(e);
                        throw;
                    }
                }
            }
            while (src.Position != src.Length);
        }
    }

    /// <summary>
    /// True only for an existing file whose name starts with the local tenant name, ignoring case,
    /// which matches the names Dump produces.
    /// </summary>
    public async Task<bool> CanUnDump(string filename)
    {
        await InitTenantInfo();
        return !string.IsNullOrEmpty(filename) && File.Exists(filename)
            && Path.GetFileName(filename).StartsWith(_tenant, StringComparison.CurrentCultureIgnoreCase);
    }

    private async Task InitTenantInfo()
    {
        // Double-checked: the unlocked test skips the lock once data is loaded, and the repeat
        // test inside the lock stops a caller that waited from querying again.
        if (_branchId == null)
        {
            using (await _lock.LockAsync())
            {
                if (_branchId != null)
                {
                    return;
                }
                var q = new DataObjectQuery(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<Tenant>().Build(),
                    new DataObjectQuerySelectParameterBuilder().SetSelect<Uid>(x => x.SubjectId).Build(), true);
                var r = await _cmdQryEngine.QueryAsync(q);
                _tenantId = r.UnpackOne<Uid>();
                // Without a tenant, _branchId stays null and _tenant stays unset, so the next call
                // queries again.
                if (_tenantId == null)
                {
                    return;
                }
                var subjectNameQry = new SubjectNameQuery(new[] { _tenantId });
                r = await _cmdQryEngine.QueryAsync(subjectNameQry);
                // The tenant name is the first name returned for the tenant subject.
                _tenant = subjectNameQry.UnpackMany(r).Select(x => x.Value).FirstOrDefault();
                var qbranch = new DataObjectQuery(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<Branch>().Build(),
                    new DataObjectQuerySelectParameterBuilder().SetSelect<Uid>(x => x.SubjectId).Build(), true);
                r = await _cmdQryEngine.QueryAsync(qbranch);
                _branchId = r.UnpackOne<Uid>();
            }
        }
    }
}
