/*
 * Runs medication-related commands and queries for subjects and their medication rows, dispatching
 * each request object by its runtime type to a private handler. Each handler takes its connection
 * string from the principal's "db" claim and its host id from the "host_id" claim. It then either
 * runs Dapper SQL directly on the senior and medication tables or uses the Entity Framework
 * context factory for orders, order checks and requisitions. Before the direct SQL updates, the
 * caller's user id and value are written into the SQL session context. Order and requisition
 * results are enriched from per-database memory-cached lookups of caregiver names and medication
 * details, and missing amounts fall back to a package-size text taken from the injected list.
 */
using Dapper;
using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Serilog;
using System.Collections.Concurrent;
using System.Data;
using System.Security.Claims;
using System.Text;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Persistence;
using Telbezo.Utils;
using CommandResult = Telbezo.Data.Cqrs.CommandResult;

namespace Telbezo.Medi
{
    /// <summary>
    /// Holds the principal of one caller, so every connection string, host id, user id and cache
    /// key is derived from that caller's claims.
    /// </summary>
    public class CmdQueryEngine(TdSettings tdSettings, ClaimsPrincipal principal, IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory, AspListe aspListe) : ICmdQryEngine
    {
        private TdSettings tdSettings = tdSettings;
        private ClaimsPrincipal principal = principal;
        private IMemoryCache memoryCache = memoryCache;
        private IDbContextFactory<AppDbContext> dbContextFactory = dbContextFactory;
        private AspListe aspListe = aspListe;

        /// <summary>
        /// Lazily built lookup for DefaultAmount; it stays null until the first call and is then
        /// reused for the lifetime of this instance.
        /// </summary>
        private Dictionary<string, AspEntry>? aspByCode;

        /// <summary>
        /// Produces the amount text used when an order entry or requisition has no stored amount.
        /// With a known code whose package size is "20 St", the result is "OP 1 à 20 St". A null,
        /// empty or unknown code, or an empty package size, gives plain "OP 1".
        /// </summary>
        private string DefaultAmount(string aspCode)
        {
            if (aspByCode == null)
            {
                // Groups by code so that duplicate codes in the list do not make ToDictionary
                // throw; the first entry for each code wins.
                aspByCode = aspListe.Entries.GroupBy(x => x.Code).ToDictionary(g => g.Key, g => g.First());
            }

            if (!string.IsNullOrEmpty(aspCode) && aspByCode.TryGetValue(aspCode, out var x) && x.Packungsgroesse.Length > 0)
            {
                return "OP 1 à " + x.Packungsgroesse;
            }

            return "OP 1";
        }

        #region Commands

        /// <summary>
        /// Maps each supported command type to its handler; any other type throws
        /// NotImplementedException instead of returning an error result.
        /// </summary>
        public Task<ICmdResult> ExecuteAsync(ICmd cmd)
        {
            return cmd switch
            {
                SetAspCodeCommand cmd1 => SetAspCodeCommand(cmd1),
                SetAspCodeAutoCommand cmd2 => SetAspCodeAutoCommand(cmd2),
                SetBlisterListCommand cmd3 => SetBlisterListCommand(cmd3),
                AddRequisitionCommand cmd4 => AddRequisitionCommand(cmd4),
                ApplyRequisitionsCommand cmd5 => ApplyRequisitionsCommand(cmd5),
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Sets the Blister flag on one medication row, but only if that row belongs to the subject
        /// given by GUID. A mismatched subject or row id updates nothing and yields an error result
        /// rather than an exception.
        /// </summary>
        private async Task<ICmdResult> SetBlisterListCommand(SetBlisterListCommand cmd)
        {
            string sql = @"update sm set Blister = @blister
from [tblSeniorMedikament2] sm
	inner join [tblSenior] s on sm.SeniorID = s.SeniorID
where s.SeniorGUID = @subjectId and sm.SeniorMedikamentID = @senMedId";

            (int hostId, string dbConnection) = GetConnectionInfo();

            using (var connection = new SqlConnection(dbConnection))
            {
                await connection.OpenAsync();

                var pflegerId = ClaimsHelper.GetUserId(principal);
                // A user id of 0 means no caregiver id was found in the claims, so no session
                // context is set and the update runs without it.
                if (pflegerId != 0)
                {
                    // Stores the caller's ids as read-only SESSION_CONTEXT values on this
                    // connection, so SQL executed later on the same connection can read them.
                    // Read-only also means they cannot be changed again for the rest of the
                    // session.
                    var setSql = @"EXEC sp_set_session_context @key=N'PflegerId', @value=@pflegerId, @read_only=1;
EXEC sp_set_session_context @key=N'PValue', @value=@pValue, @read_only=1;";
                    await connection.ExecuteAsync(setSql, new { pflegerId = ClaimsHelper.GetUserId(principal), pValue = ClaimsHelper.GetPValue(principal) });
                }

                // The Uid is converted to a Guid to match the SeniorGUID column, and the
                // medication entry id matches SeniorMedikamentID.
                var parameter = new { senMedId = cmd.SubjectMedicationEntryId, subjectId = cmd.SubjectId.ToGuid(), blister = cmd.Blister };
                bool success = false;
                try
                {
                    int affectedRows = await connection.ExecuteAsync(sql, parameter);
                    // Success depends only on whether at least one row was updated. Database
                    // exceptions are logged and their message is returned as the error.
                    success = affectedRows > 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "SetBlisterListCommand failed");
                    return CommandResult.CreateError(e.Message);
                }

                // Reached with success false when the join or where clause matched no row.
                return success
                    ? CommandResult.CreateSuccess()
                    : CommandResult.CreateError("SetBlisterListCommand failed");
            }
        }

        /// <summary>
        /// Sets the code on one subject medication row and then copies the same code to every
        /// catalogue row in tblMedikamente with the same Medikament and Einheit. This lets
        /// SetAspCodeAutoCommand later spread it to other subjects' rows.
        /// </summary>
        private async Task<ICmdResult> SetAspCodeCommand(SetAspCodeCommand cmd)
        {
            string sql = @"update sm set AspCode = @aspCode
from [tblSeniorMedikament2] sm
	inner join [tblSenior] s on sm.SeniorID = s.SeniorID
where s.SeniorGUID = @subjectId and sm.SeniorMedikamentID = @senMedId;";

            (int hostId, string dbConnection) = GetConnectionInfo();

            using (var connection = new SqlConnection(dbConnection))
            {
                await connection.OpenAsync();

                var pflegerId = ClaimsHelper.GetUserId(principal);
                if (pflegerId != 0)
                {
                    var setSql = @"EXEC sp_set_session_context @key=N'PflegerId', @value=@pflegerId, @read_only=1;
EXEC sp_set_session_context @key=N'PValue', @value=@pValue, @read_only=1;";
                    await connection.ExecuteAsync(setSql, new { pflegerId = ClaimsHelper.GetUserId(principal), pValue = ClaimsHelper.GetPValue(principal) });
                }

                // The same parameter object serves both statements; the second one only uses
                // senMedId and aspCode.
                var parameter = new { senMedId = cmd.SubjectMedicationEntryId, subjectId = cmd.SubjectId.ToGuid(), aspCode = cmd.AspCode };
                bool success = false;
                try
                {
                    int affectedRows = await connection.ExecuteAsync(sql, parameter);
                    // Only the first update decides success. The catalogue update is skipped when
                    // the subject row was not found, and its row count is not checked.
                    success = affectedRows > 0;

                    if (success)
                    {
                        // Touches only catalogue rows whose code differs from the new one; null
                        // codes are compared as empty strings on both sides.
                        sql = @"update m set AspCode = @aspCode from tblMedikamente m
                        inner join tblSeniorMedikament2 sm on m.Medikament = sm.Medikament and m.Einheit = sm.Einheit
                        where sm.SeniorMedikamentID = @senMedId	and coalesce(m.AspCode,'') not like coalesce(@aspCode,'');;";
                        affectedRows = await connection.ExecuteAsync(sql, parameter);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "SetAspCodeCommand failed");
                    return CommandResult.CreateError(e.Message);
                }

                return success
                    ? CommandResult.CreateSuccess()
                    : CommandResult.CreateError("SetAspCodeCommand failed");
            }
        }

        /// <summary>
        /// Fills in codes in bulk by copying the catalogue code onto medication rows that lack it
        /// or hold a different one. Only rows of seniors listed in htblKeyIDInt for the caller's
        /// host id under key 'aa' are changed.
        /// </summary>
        private async Task<ICmdResult> SetAspCodeAutoCommand(SetAspCodeAutoCommand cmd)
        {
            var (hostId, dbConnection) = GetConnectionInfo();

            // Only active rows are changed: Ende must not be in the past, and Status must have bit
            // value 1 set and bit value 4 clear. Rows whose catalogue entry has an empty code are
            // left alone.
            string sql = @"update sm set sm.AspCode = m.AspCode from tblSeniorMedikament2 sm
inner join tblSenior s on sm.SeniorID = s.SeniorID
inner join (select intID as Id from htblKeyIDInt where HostID = @HostId and chKey = 'aa') h on s.SeniorID = h.Id
inner join tblMedikamente m on sm.Medikament = m.Medikament and m.Einheit = sm.Einheit
where LEN(coalesce(m.AspCode,'')) > 0 and coalesce(sm.AspCode,'') not like coalesce(m.AspCode,'')
	and sm.Ende >= getdate() and sm.Status & 5 = 1;";

            using (var connection = new SqlConnection(dbConnection))
            {
                await connection.OpenAsync();

                var pflegerId = ClaimsHelper.GetUserId(principal);
                if (pflegerId != 0)
                {
                    var setSql = @"EXEC sp_set_session_context @key=N'PflegerId', @value=@pflegerId, @read_only=1;
EXEC sp_set_session_context @key=N'PValue', @value=@pValue, @read_only=1;";
                    await connection.ExecuteAsync(setSql, new { pflegerId = ClaimsHelper.GetUserId(principal), pValue = ClaimsHelper.GetPValue(principal) });
                }

                try
                {
                    var parameter = new { HostId = hostId };
                    int affectedRows = await connection.ExecuteAsync(sql, parameter);
                    // The row count is only logged. Zero changed rows is still a success.
                    if (affectedRows > 0)
                    {
                        Log.Information($"SetAspCodeAutoCommand executed modified {affectedRows} rows");
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "SetAspCodeAutoCommand failed");
                    return CommandResult.CreateError(e.Message);
                }

                // Returned for any run without an exception, including one that changed nothing.
                return CommandResult.CreateSuccess();
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// Maps each supported query type to its handler; unknown types throw
        /// NotImplementedException.
        /// </summary>
        public Task<IQueryResult> QueryAsync(IQuery query)
        {
            return query switch
            {
                ArztNamenQuery cmd1 => ArztNamenQuery(cmd1),
                MediQuery cmd2 => MediQuery(cmd2),
                StationsQuery cmd3 => StationsQuery(cmd3),
                MediOrderQuery cmd4 => MediOrderQuery(cmd4),
                MediOrdersQuery cmd5 => MediOrdersQuery(cmd5),
                RequisitionsQuery cmd6 => RequisitionsQuery(cmd6),
                RequisitionQuery cmd8 => RequisitionQuery(cmd8),
                Telbezo.Data.Medi.Cqrs.MediIdsArztQuery cmd7 => GetMediIdsForArztQuery(cmd7),
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Derives the host id and connection string from the principal's claims. With several
        /// claims of one type, only the first is used.
        /// </summary>
        private (int, string) GetConnectionInfo()
        {
            // A missing or non-numeric "host_id" claim yields host id 0. Host-based SQL then
            // matches only rows stored under HostID 0.
            int hostId = int.TryParse(principal.Claims.Where(x => x.Type == "host_id").Select(x => x.Value).FirstOrDefault(), out int id)
                ? id
                : 0;

            // The "db" claim value is passed to the settings as a name, and the settings resolve
            // it to the actual connection string.
            string? dbProp = principal.Claims.Where(x => x.Type == "db").Select(x => x.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(dbProp))
            {
                var dbConnection = tdSettings.GetConnectionString(dbProp);
                return (hostId, dbConnection);
            }
            else
            {
                // With no "db" claim, callers get an empty connection string and their later
                // OpenAsync call fails.
                return (hostId, string.Empty);
            }
        }

        /// <summary>
        /// Row shape for GetNames; Dapper fills it from the column aliases SubjectId, Vorname,
        /// Nachname and Ssn.
        /// </summary>
        record SeniorEntry(Guid SubjectId, string? Vorname, string? Nachname, string? Ssn);

        /// <summary>
        /// Loads subject names ordered by last and then first name. Join and where fragments are
        /// inserted as raw SQL text, so callers must pass every value through the parameter object.
        /// The left join keeps subjects that have no tblSenior1 row, whose Ssn is then empty.
        /// </summary>
        private static async Task<Data.Name[]> GetNames(SqlConnection connection, string join, string where, object parameter)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendLine(@"select s.SeniorGUID as SubjectId, s.Vorname, s.Nachname, s1.VNummer1 as Ssn
            from tblSenior s left join tblSenior1 s1 on s.SeniorID = s1.SeniorID");
            // An empty join or where fragment is simply left out. With both empty, every subject
            // in tblSenior is returned.
            if (!string.IsNullOrEmpty(join))
            {
                sql.AppendLine(join);
            }

            if (!string.IsNullOrEmpty(where))
            {
                sql.AppendLine($"where {where}");
            }

            // The order by comes last, so any where clause must be passed without a trailing
            // clause of its own.
            sql.AppendLine("order by s.Nachname, s.Vorname");

            var entries = await connection.QueryAsync<SeniorEntry>(sql.ToString(), parameter);

            // Null name parts and SSNs become empty strings in the result.
            var names = entries
                .Select(x => new Data.Name
                {
                    SubjectId = x.SubjectId.ToUidEx(),
                    Name1 = x.Nachname ?? string.Empty,
                    Name2 = x.Vorname ?? string.Empty,
                    Ssn = x.Ssn ?? string.Empty
                })
                .ToArray()
                ;
            return names;
        }

        /// <summary>
        /// Row shape for GetSubjectMedications; the positional record needs every selected column
        /// under a matching name.
        /// </summary>
        record MediEntry(
            int Id,
            Guid SubjectId,
            string Medikament,
            string Einheit,
            DateTime Beginn,
            DateTime Ende,
            string? Mo,
            string? Mi,
            string? Ab,
            string? Na,
            string? Intervall,
            bool BedarfMedi,
            string? Verabreichungsart,
            int Status,
            string? Indikation,
            string? Sortierung,
            string? AspCode,
            bool? Blister);

        /// <summary>
        /// Loads medication rows with the same raw-fragment rules as GetNames and groups them into
        /// one SubjectMedication per subject GUID. The sort by SeniorId, BedarfMedi and Medikament
        /// is kept inside each group, because GroupBy preserves source order.
        /// </summary>
        private static async Task<SubjectMedication[]> GetSubjectMedications(SqlConnection connection, string join, string where, object parameter)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendLine(@"select sm.SeniorMedikamentID as Id, s.SeniorGUID as SubjectId, sm.Medikament, sm.Einheit, 
sm.Beginn, sm.Ende, sm.Mo, sm.Mi, sm.Ab, sm.Na, sm.Intervall, sm.BedarfMedi, sm.Verabreichungsart, sm.Status, sm.Indikation, sm.Sortierung, sm.AspCode, sm.Blister
            from tblSeniorMedikament2 sm inner join tblSenior s on sm.SeniorID = s.SeniorID");
            if (!string.IsNullOrEmpty(join))
            {
                sql.AppendLine(join);
            }

            if (!string.IsNullOrEmpty(where))
            {
                sql.AppendLine($"where {where}");
            }

            // Sorting by BedarfMedi puts scheduled rows (false) before as-needed rows (true) for
            // each subject.
            sql.AppendLine("order by sm.SeniorId, sm.BedarfMedi, sm.Medikament");

            var entries = await connection.QueryAsync<MediEntry>(
                sql.ToString(),
                parameter);

            // Start and end dates outside a plausible window become null. If the current year is
            // Y, a Beginn in year Y-20 or earlier gives no From, and an Ende in year Y+3 or later
            // gives no To. Far-past or far-future placeholder dates therefore show as open-ended.
            int yu = DateTime.Today.Year + 2;
            int yl = DateTime.Today.Year - 20;

            // Groups are created in order of the first row seen for each subject, so subjects
            // appear in SeniorId order.
            var subjectMedications = entries
                .GroupBy(x => x.SubjectId)
                .Select(x =>
                {
                    var subMed = new SubjectMedication
                    {
                        SubjectId = x.Key.ToUidEx(),
                    };

                    subMed.Entries.AddRange(x.Select(mediEntry =>
                    {
                        var e = new SubjectMedicationEntry
                        {
                            Id = mediEntry.Id,
                            Name = mediEntry.Medikament,
                            From = mediEntry.Beginn.Year > yl ? mediEntry.Beginn.ToLocalDateEx() : null,
                            To = mediEntry.Ende.Year <= yu ? mediEntry.Ende.ToLocalDateEx() : null,
                            Verabreichungsart = mediEntry.Verabreichungsart ?? string.Empty,
                            Einheit = mediEntry.Einheit ?? string.Empty,
                            Sortierung = mediEntry.Sortierung ?? string.Empty,
                            AspCode = mediEntry.AspCode ?? string.Empty,
                            BeiBedarf = mediEntry.BedarfMedi,
                            Blister = mediEntry.Blister ?? false,
                        };

                        // Exactly one dosage form is set per entry. I2 holds the four time-of-day
                        // slots and is used as soon as any slot is non-empty; otherwise I1 carries
                        // only interval and instruction.
                        var hasI2 = new List<string?>() { mediEntry.Mo, mediEntry.Mi, mediEntry.Ab, mediEntry.Na }
                                    .Where(r => !string.IsNullOrEmpty(r)).Any();
                        if (hasI2)
                        {
                            e.I2 = new SubjectMedicationEntryDosageInstruction2
                            {
                                Mo = mediEntry.Mo,
                                Mi = mediEntry.Mi,
                                Ab = mediEntry.Ab,
                                Na = mediEntry.Na,
                                Interval = mediEntry.Intervall ?? string.Empty,
                                Instruction = mediEntry.Indikation ?? string.Empty,
                            };
                        }
                        else
                        {
                            // Reached when all four slots are null or empty, for example with an
                            // interval-only or as-needed row.
                            e.I1 = new SubjectMedicationEntryDosageInstruction1
                            {
                                Interval = mediEntry.Intervall ?? string.Empty,
                                Instruction = mediEntry.Indikation ?? string.Empty,
                            };
                        }

                        return e;
                    }));

                    return subMed;
                });

            return subjectMedications.ToArray();
        }

        private readonly Dictionary<string, float> map = new Dictionary<string, float>
        {
            {"",0.0f},
            {"-",0.0f},
            {"--",0.0f},
            {"---",0.0f},
            {"1/2", 1.0f / 2},
            {"½", 1.0f / 2},
            {"⅓", 1.0f / 3},
            {"⅔", 2.0f / 3},
            {"¼", 1.0f / 4},
            {"¾", 3.0f / 4},
            {"⅕", 1.0f / 5},
            {"⅖", 2.0f / 5},
            {"⅗", 3.0f / 5},
            {"⅘", 4.0f / 5},
            {"⅙", 1.0f / 6},
            {"⅚", 5.0f / 6},
            {"⅐", 1.0f / 7},
            {"⅛", 1.0f / 8},
            {"⅜", 3.0f / 8},
            {"⅝", 5.0f / 8},
            {"⅞", 7.0f / 8},
            {"⅑", 1.0f / 9},
            {"⅒", 1.0f / 10},
        };

        /// <summary>
        /// Returns, for each requested subject GUID, the comma-joined names of its contact persons
        /// whose relationship text contains "arzt". Subjects with no such contact get no key at
        /// all.
        /// </summary>
        private async Task<IQueryResult> ArztNamenQuery(ArztNamenQuery query)
        {
            (var hostId, var dbConnection) = GetConnectionInfo();

            using (var connection = new SqlConnection(dbConnection))
            {
                await connection.OpenAsync();

                // Each name is built as salutation, title, first name and last name with missing
                // parts as empty strings. Without salutation and title, first name "A" and last
                // name "B" give "  A B", which the Trim below turns into "A B".
                var sql = @"select s.SeniorGUID as [Key], coalesce(b.Anrede,'') + ' ' + coalesce(b.Titel,'') + ' ' + coalesce(b.Vorname,'') + ' ' + coalesce(b.Nachname,'') as [Value]  from tblSeniorBezugspersonen sb
inner join tblBezugspersonen b on sb.BPersonID = b.BPersonID
inner join tblSenior s on sb.SeniorId = s.SeniorId
where sb.Beziehung like '%arzt%' and s.SeniorGUID in @ids";

                var parameter = new
                {
                    ids = query.SubjectIds.Select(x => x.ToGuid()).ToArray(),
                };

                // Dapper maps the [Key] and [Value] columns onto the KeyValuePair constructor.
                var results = await connection.QueryAsync<KeyValuePair<Guid, string>>(sql, parameter);

                var result = new NamesQueryResult();
                // Keys are written as the Guid's default string form, so callers must look them up
                // in that format.
                foreach (var group in results.GroupBy(x => x.Key))
                {
                    // Several doctors of one subject are joined in row order, e.g. "A B, C D".
                    result.Names.Add($"{group.Key}", string.Join(", ", group.Select(x => x.Value.Trim())));
                }

                return result;
            }
        }

        /// <summary>
        /// Opens a connection and picks one selection mode. UseHostId wins over SubjectIds, which
        /// wins over the station and client search. A query with none of these returns an empty
        /// result.
        /// </summary>
        private async Task<IQueryResult> MediQuery(MediQuery query)
        {
            (var hostId, var dbConnection) = GetConnectionInfo();

            using (var connection = new SqlConnection(dbConnection))
            {
                await connection.OpenAsync();

                switch (query)
                {
                    // The host id comes from the claims, not from the query.
                    case { UseHostId: true }:
                        return await MediQueryUseHostId(connection, hostId);
                    // Reached only when UseHostId is false and at least one subject id was given.
                    case { SubjectIds: { Count: > 0 } uids }:
                        return await MediQueryUseSubjectIds(connection, uids);
                    // The Arzt and MediName filters only take effect on this path, and only when a
                    // station or client text is present.
                    case { Station: var station, Klient: var klient} when !string.IsNullOrEmpty(station) || !string.IsNullOrEmpty(klient):
                        return await MediQueryStationUndArzt(connection, station, query.Arzt, query.MediName, query.Klient);
                    default:                        
                        return new MediQueryResult();
                }
            }
        }

        /// <summary>
        /// Returns a name for each requested caregiver id, using a cached dictionary per database.
        /// Only ids not yet cached are fetched. Ids not found in tblPfleger stay missing and are
        /// queried again on the next call.
        /// </summary>
        private async Task<Dictionary<int, string>> GetPflegerNames(IEnumerable<int> ids)
        {
            // First throws when the principal has no "db" claim, unlike GetConnectionInfo, which
            // falls back to an empty string.
            var path = principal.Claims.Where(x => x.Type == "db").Select(x => x.Value).First();
            string key = $"pflegernames_{path}";

            // The cached dictionary is shared with other requests using the same key, so each
            // call works on its own copy and stores that copy back.
            Dictionary<int, string>? pflegerNames = new Dictionary<int, string>(memoryCache.Get<Dictionary<int, string>>(key) ?? new Dictionary<int, string>());
            // Duplicates are removed so the IN list holds each id once and Add below is not asked
            // twice for the same id.
            var missingPflegerIds = ids.Distinct().Where(x => !pflegerNames.ContainsKey(x)).ToArray();
            if (missingPflegerIds.Length > 0)
            {
                (var hostId, var dbConnection) = GetConnectionInfo();
                using (var connection = new SqlConnection(dbConnection))
                {
                    await connection.OpenAsync();

                    var sql = @"select p.PflegerID as [Key], p.Vorname + ' ' + p.Nachname as [Value] from tblPfleger p where p.PflegerId in @ids";
                    var parameter = new
                    {
                        ids = missingPflegerIds,
                    };
                    // Names are concatenated with '+', so the SQL null rules apply when either
                    // name part is null.
                    var results = await connection.QueryAsync<KeyValuePair<int, string>>(sql, parameter);
                    foreach (var entry in results)
                    {
                        pflegerNames.Add(entry.Key, entry.Value);
                    }

                    // The cache is written only when something had to be fetched. Each write
                    // restarts the five-minute lifetime for the whole dictionary, including older
                    // entries.
                    memoryCache.Set(key, pflegerNames, TimeSpan.FromMinutes(5));
                }
            }

            return pflegerNames;
        }

        record MediInfo(string MediName, int SeniorId, string SeniorName, string SeniorSsn, string Vorname = "", string Nachname = "", DateTime? Geburtsdatum = default, string AspCode = "");

        record MediInfoRow(int SeniorMedikamentId, string? Medikament, int SeniorId, string? Name, string? Ssn, string? Vorname, string? Nachname, DateTime? Geburtsdatum, string? AspCode);

        /// <summary>
        /// Returns subject and medication details for each medication row id. It uses the same
        /// copy-and-store caching as GetPflegerNames, under its own key per database. Cached
        /// details, including AspCode, are not refreshed while the entry lives, so changes made by
        /// SetAspCodeCommand may not show for up to five minutes after the last store.
        /// </summary>
        private async Task<Dictionary<int, MediInfo>> GetMediInfos(IEnumerable<int> ids)
        {
            var path = principal.Claims.Where(x => x.Type == "db").Select(x => x.Value).First();
            string key = $"mediInfos{path}";

            Dictionary<int, MediInfo>? mediInfos = new Dictionary<int, MediInfo>(memoryCache.Get<Dictionary<int, MediInfo>>(key) ?? new Dictionary<int, MediInfo>());
            // Ids already cached are not fetched again; unknown ids are retried on every call.
            var missingMediInfoIds = ids.Distinct().Where(x => !mediInfos.ContainsKey(x)).ToArray();
            if (missingMediInfoIds.Length > 0)
            {
                (var hostId, var dbConnection) = GetConnectionInfo();
                using (var connection = new SqlConnection(dbConnection))
                {
                    await connection.OpenAsync();

                    // Name is "Nachname Vorname". concat treats null parts as empty strings, and
                    // the left join leaves Ssn and Geburtsdatum null when there is no tblSenior1
                    // row.
                    var sql = @"select sm.SeniorMedikamentId, sm.Medikament, s.SeniorId, concat(s.Nachname, ' ', s.Vorname) as Name, s1.VNummer1 as Ssn, s.Vorname, s.Nachname, s1.Geburtsdatum, sm.AspCode
from tblSeniorMedikament2 sm 
inner join tblSenior s on sm.SeniorID = s.SeniorID 
left join tblSenior1 s1 on sm.SeniorID = s1.SeniorID
where sm.SeniorMedikamentID in @ids";
                    var parameter = new
                    {
                        ids = missingMediInfoIds,
                    };
                    // The columns are read into a row record matched by column name.
                    var results = await connection.QueryAsync<MediInfoRow>(sql, parameter);
                    foreach (var row in results)
                    {
                        // Nulls from the row become empty strings, except Geburtsdatum, which
                        // stays nullable.
                        mediInfos.Add(row.SeniorMedikamentId, new(row.Medikament ?? string.Empty, row.SeniorId, row.Name ?? string.Empty, row.Ssn ?? string.Empty, row.Vorname ?? string.Empty, row.Nachname ?? string.Empty, row.Geburtsdatum, row.AspCode ?? string.Empty));
                    }

                    // Five-minute lifetime, restarted on every store, as in GetPflegerNames.
                    memoryCache.Set(key, mediInfos, TimeSpan.FromMinutes(5));
                }
            }

            return mediInfos;
        }

        /// <summary>
        /// Builds the full view of one order: its medication entries with subject details, its
        /// checks in date order with their missing items, and the names of the doctor and the
        /// caregivers involved.
        /// </summary>
        private async Task<IQueryResult> MediOrderQuery(MediOrderQuery query)
        {
            using var dbContext = await dbContextFactory.CreateDbContextAsync();

            // Include loads the order's medication entries in the same query, since they are read
            // after the context is queried.
            var order = await dbContext.Orders
                .Include(medicationOrders => medicationOrders.Medications)
                .FirstOrDefaultAsync(x => x.Id == query.Id);
            // An unknown id returns a result carrying only this error message.
            if (order == null)
            {
                return new MediOrderQueryResult
                {
                    ErrorMessage = "Rezeptanforderung nicht gefunden!"
                };
            }

            // Sorting by date lets result.Checks be presented oldest first.
            var checks = await dbContext.OrderChecks.Where(x => x.MedicationOrderId == order.Id)
                .Include(x => x.Missing)
                .OrderBy(x => x.Date)
                .ToListAsync();

            // The checkers' ids and the order creator's id are combined so one cache lookup, and
            // at most one database round trip, covers all names.
            var pflegerNames = await GetPflegerNames([.. checks.Select(x => x.PflegerId), order.PflegerId]);
            var mediinfo = await GetMediInfos(order.Medications.Select(x => x.SeniorMedikamentId).Distinct().ToArray());

            // The doctor name comes from the configured list matched by OID; an OID not in the
            // list gives an empty name.
            var name = tdSettings.Gdas.Where(x => x.Oid == order.OidGda).Select(x => x.Name).FirstOrDefault();
            var result = new MediOrderQueryResult
            {
                ArztName = name ?? string.Empty,
                PflegerName = pflegerNames.TryGetValue(order.PflegerId, out var pflegerName) ? pflegerName : string.Empty,
                ArztOid = order.OidGda,
                Date = order.Date.ToUniversalTime().ToTimestamp(),
                SentAt = order.SentAt?.ToUniversalTime().ToTimestamp(),
            };

            foreach (var entry in order.Medications)
            {
                // Medication ids missing from the lookup get an empty placeholder, so the entry
                // still appears with id, note and a default "OP 1" amount.
                var mediEntry = mediinfo.TryGetValue(entry.SeniorMedikamentId, out var mediInfoFound) ? mediInfoFound : new MediInfo(string.Empty, 0, string.Empty, string.Empty);
                // Geburtsdatum gets the Utc kind without conversion, so its stored clock value is
                // used as UTC. Timestamp conversion requires a UTC value, which is also why the
                // other dates go through ToUniversalTime.
                result.Infos.Add(new MediOrderEntry
                {
                    OrderId = entry.MedicationOrderId,
                    SeniorMedikamentId = entry.SeniorMedikamentId,
                    MediName = mediEntry.MediName ?? string.Empty,
                    SeniorId = mediEntry.SeniorId,
                    SeniorName = mediEntry.SeniorName ?? string.Empty,
                    SeniorSsn = mediEntry.SeniorSsn ?? string.Empty,
                    AspCode = mediEntry.AspCode ?? string.Empty,
                    SeniorVorname = mediEntry.Vorname ?? string.Empty,
                    SeniorNachname = mediEntry.Nachname ?? string.Empty,
                    SeniorGeburtsdatum = mediEntry.Geburtsdatum != null ? DateTime.SpecifyKind(mediEntry.Geburtsdatum.Value, DateTimeKind.Utc).ToTimestamp() : null,
                    Bemerkung = entry.Note ?? string.Empty,
                    Amount = entry.Amount ?? DefaultAmount(mediEntry.AspCode),
                });
            }

            // Each check carries its date, the checker's name and the medication rows it reported
            // missing, with null notes made empty.
            result.Checks.AddRange(checks.Select(c =>
            {
                var mediCheck = new MediOrderCheck
                {
                    Date = c.Date.ToUniversalTime().ToTimestamp(),
                    PflegerName = pflegerNames.TryGetValue(c.PflegerId, out var pflegerName) ? pflegerName : string.Empty,
                };
                mediCheck.Missing.AddRange(c.Missing.Select(m => new MediOrderCheckMissing
                {
                    SeniorMedikamentId = m.SeniorMedikamentId,
                    Note = m.Note ?? string.Empty,
                }));
                return mediCheck;
            }));

            return result;
        }

        /// <summary>
        /// Summarises every order in the context, with no filter. Each summary has the distinct
        /// medication names, the creator, the doctor, the sent time and data from the latest check.
        /// </summary>
        private async Task<IQueryResult> MediOrdersQuery(MediOrdersQuery query)
        {
            using var dbContext = await dbContextFactory.CreateDbContextAsync();

            // Loads the entries of all orders because the medication names are built from them.
            var orders = await dbContext.Orders
                .Include(x => x.Medications)
                .ToArrayAsync();

            var orderIds = orders.Select(x => x.Id).ToArray();
            var checks = await dbContext.OrderChecks
                .Where(x => orderIds.Contains(x.MedicationOrderId))
                .Include(x => x.Missing)
                .ToListAsync();
            // Keeps only the latest check per order by Date; orders without checks have no key
            // here.
            var lastChecks = checks
                .GroupBy(x => x.MedicationOrderId)
                .ToDictionary(g => g.Key, g => g.MaxBy(x => x.Date)!);

            // One cached lookup covers the medication rows of all orders together.
            var mediinfo = await GetMediInfos(orders.SelectMany(x => x.Medications).Select(x => x.SeniorMedikamentId).Distinct().ToArray());
            var pflegerIndo = await GetPflegerNames(orders.Select(x => x.PflegerId));

            // When an order has no check, c is null, so CheckedAt is null and MissingCount is 0.
            // Unknown medication ids add an empty string to MediInfo, and Distinct keeps only one
            // of them.
            var result = orders.Select(x => new MediOrderSummary
            {
                OrderId = x.Id,
                Date = x.Date.ToUniversalTime().ToTimestamp(),
                MediInfo = string.Join(", ", x.Medications.Select(x => mediinfo.TryGetValue(x.SeniorMedikamentId, out var mi) ? mi.MediName : string.Empty).Distinct()),
                PflegerInfo = pflegerIndo.TryGetValue(x.PflegerId, out var pflegerName) ? pflegerName : string.Empty,
                SentAt = x.SentAt?.ToUniversalTime().ToTimestamp(),
                CheckedAt = lastChecks.TryGetValue(x.Id, out var c) ? c.Date.ToUniversalTime().ToTimestamp() : null,
                MissingCount = c?.Missing.Count ?? 0,
                ArztInfo = tdSettings.Gdas.Where(y => x.OidGda == y.Oid).Select(x => x.Name).FirstOrDefault() ?? string.Empty,
            });

            return result.ToMediOrdersQueryResult();
        }

        /// <summary>
        /// Searches subjects with a current occupancy, optionally narrowed by station, client name
        /// text and doctor last name. It returns their active medications and, further narrowed by
        /// medication name, their names.
        /// </summary>
        private async Task<MediQueryResult> MediQueryStationUndArzt(SqlConnection connection, string station, string arzt, string mediName, string klient)
        {
            var join = string.Empty;
            // Without a station, a non-blank client text shorter than 50 characters is required;
            // otherwise the result is empty.
            if (string.IsNullOrEmpty(station) && (string.IsNullOrWhiteSpace(klient) || klient.Length >= 50))
            {
                return new MediQueryResult();
            }

            // Every search needs a row in qryAktuelleBelegung for the subject, and the row must be
            // on the given station when one is set.
            var belegung = string.IsNullOrEmpty(station) 
                ? "exists(select * from [qryAktuelleBelegung] b where b.SeniorID = s.SeniorID)"
                : "exists(select * from [qryAktuelleBelegung] b where b.SeniorID = s.SeniorID and b.Station = @Station)";
            // The client text matches either "Nachname Vorname" or "Vorname Nachname" as a
            // substring. A whitespace-only text trims to "%%", which matches every subject.
            if (!string.IsNullOrEmpty(klient) && klient.Length < 50)
            {
                belegung += " and (concat(s.Nachname, ' ', s.Vorname) like @Klient or concat(s.Vorname, ' ', s.Nachname) like @Klient)";
            }

            // Like patterns are built here even for empty filters; they only take effect where the
            // SQL text references them.
            var parameter = new
            {
                Station = station,
                Arzt = $"%{arzt}%",
                MediName = $"%{mediName}%",
                Klient = $"%{klient?.Trim()}%",
            };

            // The doctor filter applies only to texts shorter than 30 characters. The join then
            // keeps subjects that have a contact with a relationship containing "arzt" and a last
            // name containing the text.
            if (!string.IsNullOrEmpty(arzt) && arzt.Length < 30)
            {
                join = @"inner join (
select distinct SeniorId from tblSeniorBezugspersonen sb
inner join tblBezugspersonen b on sb.BPersonID = b.BPersonID
where sb.Beziehung like '%arzt%' and b.Nachname like @Arzt) h on s.SeniorId = h.SeniorId";
            }

            var result = new MediQueryResult();

            // The medication list is not filtered by medication name. ApplyRequisitionsCommand
            // therefore narrows it again in memory.
            result.Medications.AddRange(await GetSubjectMedications(connection, join, $"sm.Ende >= getdate() and sm.Status & 5 = 1 and {belegung}", parameter));

            var where = belegung;
            // A medication name filter under 30 characters applies only to the name list. It keeps
            // subjects that have at least one active row whose name contains the text.
            if (!string.IsNullOrEmpty(mediName) && mediName.Length < 30)
            {
                where += " and exists(select * from [tblSeniorMedikament2] sm where sm.SeniorID = s.SeniorID and sm.Ende >= getdate() and sm.Status & 5 = 1 and sm.Medikament like @MediName)";
            }

            // The same join and parameters apply, so the name list and the medication list cover
            // the same station, client and doctor scope.
            result.Names.AddRange(await GetNames(connection, join, where, parameter));
            return result;
        }

        /// <summary>
        /// Returns the active medications and all names of the subjects listed in htblKeyIDInt for
        /// the given host under key 'aa'.
        /// </summary>
        private async Task<MediQueryResult> MediQueryUseHostId(SqlConnection connection, int hostId)
        {
            // The join uses alias s, so it fits both GetSubjectMedications and GetNames.
            string join = "inner join (select intID as Id from htblKeyIDInt where HostID = @HostId and chKey = 'aa') h on s.SeniorId = h.Id";
            string where = "sm.Ende >= getdate() and sm.Status & 5 = 1";

            var parameter = new
            {
                HostId = hostId
            };

            var result = new MediQueryResult();

            result.Medications.AddRange(await GetSubjectMedications(connection, join, where, parameter));
            // No status filter applies here, so subjects without active medication still appear in
            // Names.
            result.Names.AddRange(await GetNames(connection, join, string.Empty, parameter));

            return result;
        }

        /// <summary>
        /// Returns active medications and names for the given subject GUIDs. An empty list is not
        /// expected here, because MediQuery only calls this for a non-empty one.
        /// </summary>
        private async Task<MediQueryResult> MediQueryUseSubjectIds(SqlConnection connection, IEnumerable<Uid> uids)
        {
            // Active means the same as elsewhere: Ende not in the past, Status bit value 1 set and
            // bit value 4 clear.
            string where = "sm.Ende >= getdate() and sm.Status & 5 = 1 and s.SeniorGUID in @ids";

            var parameter = new
            {
                ids = uids.Select(x => x.ToGuid()).ToArray()
            };

            var result = new MediQueryResult();

            result.Medications.AddRange(await GetSubjectMedications(connection, string.Empty, where, parameter));
            // Names are not limited by medication status, so every requested subject that exists
            // is named.
            result.Names.AddRange(await GetNames(connection, string.Empty, "s.SeniorGUID in @ids", parameter));

            return result;
        }

        /// <summary>
        /// Returns all station names from tblStation, sorted; the query object carries no filter
        /// that is used.
        /// </summary>
        private async Task<IQueryResult> StationsQuery(StationsQuery query)
        {
            var (_, dbConnection) = GetConnectionInfo();

            using (var connection = new SqlConnection(dbConnection))
            {
                await connection.OpenAsync();

                var sql = "select Station from tblStation order by Station";

                var results = await connection.QueryAsync<string>(sql, null);
                var result = new StationsQueryResult();
                result.Stations.AddRange(results);
                return result;
            }
        }

        /// <summary>
        /// Lists every stored requisition with its caregiver name, medication name, subject and an
        /// amount that falls back to the package-size default.
        /// </summary>
        private async Task<IQueryResult> RequisitionsQuery(Telbezo.Data.Medi.Cqrs.RequisitionsQuery query)
        {
            using var dbContext = await dbContextFactory.CreateDbContextAsync();

            // Loads all requisitions, so the two lookups below cover every referenced id.
            var entries = await dbContext.Requisitions.ToListAsync();

            var requisitionMediinfo = await GetMediInfos(entries.Select(x => x.SeniorMedikamentId).Distinct());
            var requisitionPflegerIndo = await GetPflegerNames(entries.Select(x => x.PflegerId));
            var result = new RequisitionsResult();
            // TryGetValue leaves mediinfo null for unknown ids, so SeniorId becomes 0, the names
            // become empty and the amount becomes plain "OP 1".
            result.Requisitions.AddRange(entries.Select(x =>
            {
                var requisition = new RequisitionEntry
                {
                    Id = x.Id,
                    Date = x.Date.ToUniversalTime().ToTimestamp(),
                    PflegerName = requisitionPflegerIndo.TryGetValue(x.PflegerId, out var pflegerName) ? pflegerName : string.Empty,
                    MediName = requisitionMediinfo.TryGetValue(x.SeniorMedikamentId, out var mediinfo) ? mediinfo.MediName : string.Empty,
                    Note = x.Note ?? string.Empty,
                    SeniorMedikamentId = x.SeniorMedikamentId,
                    SeniorId = mediinfo?.SeniorId ?? 0,
                    SeniorName = mediinfo?.SeniorName ?? string.Empty,
                    Amount = x.Amount ?? DefaultAmount(mediinfo?.AspCode)
                };

                return requisition;
            }));
            return result;
        }

        /// <summary>
        /// Returns the requisition state of one medication row. The entry is built even when no
        /// requisition exists, with medication details and a default amount, so callers can show a
        /// blank form.
        /// </summary>
        private async Task<IQueryResult> RequisitionQuery(Telbezo.Data.Medi.Cqrs.RequisitionQuery query)
        {
            using var dbContext = await dbContextFactory.CreateDbContextAsync();

            // Only the first requisition for the row is read; AddRequisitionCommand avoids
            // creating more than one.
            var entry = await dbContext.Requisitions.FirstOrDefaultAsync(x => x.SeniorMedikamentId == query.SeniorMedikamentId);
            var mediinfo = await GetMediInfos([query.SeniorMedikamentId]);
            // Id, Date, PflegerName and Note stay at their defaults unless a stored requisition is
            // found below.
            var requisition = new RequisitionEntry
            {
                SeniorMedikamentId = query.SeniorMedikamentId,
                MediName = mediinfo.TryGetValue(query.SeniorMedikamentId, out var info) ? info.MediName : string.Empty,
                SeniorId = info?.SeniorId ?? 0,
                SeniorName = info?.SeniorName ?? string.Empty,
                Amount = entry?.Amount ?? DefaultAmount(info?.AspCode)
            };

            // The caregiver lookup is only done when a stored requisition names one.
            if (entry != null)
            {
                var pflegerInfo = await GetPflegerNames([entry.PflegerId]);

                requisition.Id = entry.Id;
                requisition.Date = entry.Date.ToUniversalTime().ToTimestamp();
                requisition.PflegerName = pflegerInfo.TryGetValue(entry.PflegerId, out var pflegerName) ? pflegerName : string.Empty;
                requisition.Note = entry.Note ?? string.Empty;
            }

            return new RequisitionResult { Requisition = requisition };
        }

        /// <summary>
        /// Copies pending requisitions into an unsent order. The requisitions are chosen through
        /// the same station and doctor search as MediQuery and narrowed by medication name. Entries
        /// already in the order are skipped, and the order is touched before saving.
        /// </summary>
        private async Task<ICmdResult> ApplyRequisitionsCommand(ApplyRequisitionsCommand cmd)
        {
            // A caregiver must be identified, because every new order entry records who added it.
            var pflegerId = ClaimsHelper.GetUserId(principal);
            if (pflegerId == 0)
            {
                return CommandResult.CreateError("Kein Pfleger angemeldet");
            }

            // No Klient, subject ids or host mode are set, so only the station path of MediQuery
            // applies. Without a station the search result is empty, and the command ends as a
            // success that adds nothing.
            var uids = await MediQuery(new MediQuery
            {
                OrderId = cmd.OrderId,
                Arzt = cmd.Arzt,
                Station = cmd.Station,
                MediName = cmd.MediName,
            });
            if (uids.IsSuccess)
            {
                if (uids is MediQueryResult mediQueryResults)
                {
                    var medis = mediQueryResults.Medications.ToArray();
                    // The SQL search filters only names by medication name, so medication entries
                    // are filtered here by case-insensitive substring.
                    if (!string.IsNullOrEmpty(cmd.MediName))
                    {
                        foreach (var m in medis)
                        {
                            // The list is copied with ToArray before removing items, so the
                            // collection being changed is not enumerated at the same time.
                            foreach (var x in m.Entries.Where(x => !x.Name.Contains(cmd.MediName, StringComparison.OrdinalIgnoreCase)).ToArray())
                            {
                                m.Entries.Remove(x);
                            }
                        }

                        // Subjects left with no matching entries are dropped, so their ids do not
                        // reach the requisition lookup.
                        medis = medis.Where(x => x.Entries.Count > 0).ToArray();
                    }

                    using (var dbContext = await dbContextFactory.CreateDbContextAsync())
                    {
                        var mediIds = medis
                            .SelectMany(x => x.Entries)
                            .Select(x => x.Id)
                            .ToList();

                        // Only requisitions for the medication rows found by the search are taken
                        // into account.
                        var vormerkung = await dbContext.Requisitions
                            .Where(x => mediIds.Contains(x.SeniorMedikamentId))
                            .ToListAsync();

                        var order = await dbContext.Orders
                            .Where(x => x.Id == cmd.OrderId)
                            .Include(medicationOrders => medicationOrders.Medications)
                            .FirstOrDefaultAsync();
                        if (order == null)
                        {
                            return CommandResult.CreateError("Rezeptanforderung nicht gefunden!");
                        }

                        if (order.SentAt != null)
                        {
                            return CommandResult.CreateError("Rezeptanforderung wurde bereits versendet!");
                        }

                        // A medication row already in the order is not added again. If nothing new
                        // remains, the call returns success without saving.
                        vormerkung = vormerkung.Where(x => order.Medications.All(y => y.SeniorMedikamentId != x.SeniorMedikamentId)).ToList();
                        if (vormerkung.Count == 0)
                        {
                            return CommandResult.CreateSuccess();
                        }

                        // Each new entry keeps the requisition's note and amount but records the
                        // current caregiver, not the one who made the requisition.
                        var newEntries = vormerkung.Select(entry => new MedicationOrderEntry
                        {
                            SeniorMedikamentId = entry.SeniorMedikamentId,
                            Note = entry.Note,
                            Amount = entry.Amount,
                            MedicationOrderId = order.Id,
                            PflegerId = pflegerId,
                        }).ToList();

                        dbContext.OrderEntries.AddRange(newEntries);
                        // The order is touched in the same context as the new entries, so
                        // SaveChangesAsync writes both together.
                        await dbContext.TouchOrderAsync(order.Id);
                        await dbContext.SaveChangesAsync();

                        return CommandResult.CreateSuccess();
                    }
                }
            }

            return CommandResult.CreateError(uids.ErrorMessage);
        }

        /// <summary>
        /// Records a requisition for one medication row; calling it again for a row that already
        /// has one also succeeds, without a second record.
        /// </summary>
        private async Task<ICmdResult> AddRequisitionCommand(AddRequisitionCommand cmd)
        {
            var pflegerId = ClaimsHelper.GetUserId(principal);
            if (pflegerId == 0)
            {
                return CommandResult.CreateError("Kein Pfleger angemeldet");
            }

            using (var dbContext = await dbContextFactory.CreateDbContextAsync())
            {
                // An existing requisition by any caregiver counts as done.
                var exists = await dbContext.Requisitions.AnyAsync(x => x.SeniorMedikamentId == cmd.SeniorMedikamentId);
                if (exists)
                {
                    return CommandResult.CreateSuccess();
                }

                // The medication row must exist, checked through the cached lookup, before a
                // requisition may reference it.
                var mediinfo = await GetMediInfos([cmd.SeniorMedikamentId]);
                if (mediinfo.TryGetValue(cmd.SeniorMedikamentId, out var _))
                {
                    dbContext.Requisitions.Add(new MedicationRequisitions
                    {
                        SeniorMedikamentId = cmd.SeniorMedikamentId,
                        PflegerId = pflegerId,
                        Date = DateTime.Now,
                    });
                }
                else
                {
                    return CommandResult.CreateError("Kein Medikament für diese Id gefunden!");
                }

                // A failed save can mean another request inserted the same requisition in the
                // meantime.
                try
                {
                    await dbContext.SaveChangesAsync();
                }
                catch (DbUpdateException ex)
                {
                    Log.Error(ex, "AddRequisitionCommand");
                    // After a DbUpdateException the database is queried again. If a requisition
                    // now exists, the race is treated as success; otherwise the exception message
                    // is returned.
                    var hasBeenRequested = await dbContext.Requisitions.AnyAsync(x => x.SeniorMedikamentId == cmd.SeniorMedikamentId);
                    return hasBeenRequested
                        ? CommandResult.CreateSuccess()
                        : CommandResult.CreateError(ex.Message);
                }

                return CommandResult.CreateSuccess();
            }
        }

        /// <summary>
        /// Returns the ids of all medication rows, active or not, that belong to subjects with a
        /// doctor contact matching both the given first and last name as substrings.
        /// </summary>
        private async Task<IQueryResult> GetMediIdsForArztQuery(Telbezo.Data.Medi.Cqrs.MediIdsArztQuery query)
        {
            // Both names are required; a missing one returns an empty result without querying.
            if (string.IsNullOrEmpty(query.DocFirstname) || string.IsNullOrEmpty(query.DocLastname))
            {
                return new MediIdsArztResult();
            }

            try
            {
                (var hostId, var dbConnection) = GetConnectionInfo();

                using (var connection = new SqlConnection(dbConnection))
                {
                    await connection.OpenAsync();

                    // Distinct in the subquery keeps a subject with several matching contacts from
                    // repeating its medication ids.
                    var sql = @"Select sm.SeniorMedikamentID from tblSeniorMedikament2 sm inner join tblSenior s on sm.SeniorID = s.SeniorID
inner join (select distinct SeniorId from tblSeniorBezugspersonen sb inner join tblBezugspersonen b on sb.BPersonID = b.BPersonID
            where sb.Beziehung like '%arzt%' and b.Nachname like @ArztLastName and b.Vorname like @ArztFirstName) h on s.SeniorId = h.SeniorId";
                    var parameter = new
                    {
                        ArztFirstName = $"%{query.DocFirstname}%",
                        ArztLastName = $"%{query.DocLastname}%",
                    };

                    var results = await connection.QueryAsync<int>(sql, parameter);

                    var result = new MediIdsArztResult();
                    result.SeniorMedikamentIds.AddRange(results);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an empty connection string, is logged and returned as the
                // result's error message instead of being thrown.
                Log.Error(ex, "GetMediIdsForArztQuery");
                return new MediIdsArztResult() { ErrorMessage = ex.Message };
            }
        }

        #endregion
    }
}
