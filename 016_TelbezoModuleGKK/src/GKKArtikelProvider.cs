/*
 * Loads the article list once per instance and answers lookups by group, name and article number
 * from an in-memory index keyed by group, then by article name. The constructor starts the load,
 * so callers must await Load before using the lookups, which read the index directly. Loading
 * parses a cached copy of the list from the temp folder and sends its hash with the query. Only
 * when lines come back is the index rebuilt from them and the cache rewritten. Lines that the
 * shared regex does not match are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Google.Protobuf;
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Data.Gkk;
using Telbezo.Infrastructure.GKK;

namespace Telbezo.Module.GKK;

public class GKKArtikelProvider
{
    private readonly ICmdQryEngine _engine;
    private readonly Task _init;
    /// <summary>
    /// Each inner list holds all articles that share one name within one group.
    /// </summary>
    private SortedDictionary<string, SortedDictionary<string, List<GKKArtikel>>> _articlesByGroup;

    public GKKArtikelProvider(ICmdQryEngine engine)
    {
        _engine = engine;

        // Load_internal runs synchronously up to its first await, so the index already exists when
        // the constructor returns; the stored task lets every Load call await the same single
        // load.
        _init = Load_internal();
    }

    public async Task Load() => await _init;

    /// <summary>
    /// Includes the empty-string group that each load seeds.
    /// </summary>
    public IEnumerable<string> Groups => _articlesByGroup.Select(x => x.Key);

    public IEnumerable<string> GetArticleNamesOfGroup(string group)
    {
        if (!string.IsNullOrEmpty(group) && _articlesByGroup.ContainsKey(group))
            return _articlesByGroup[group].Select(x => x.Key);

        // A missing or empty group yields null, not an empty sequence.
        return null;
    }

    public IEnumerable<string> GetAllArticleNumbers()
    {
        return _articlesByGroup.SelectMany(x => x.Value).SelectMany(x => x.Value).Select(x => x.Artikelnr);
    }

    public IEnumerable<GKKArtikel> GetArticlesByName(string group, string name)
    {
        IEnumerable<GKKArtikel> res = null;

        if (!string.IsNullOrEmpty(group) && !string.IsNullOrEmpty(name) && _articlesByGroup.ContainsKey(group))
        {
            // Both sides are lower-cased, so the match ignores case: "verb" finds an article named
            // "Verband" or one whose Detail contains "VERB".
            name = name.ToLower();
            res = _articlesByGroup[group].SelectMany(x => x.Value)
                .Where(x => x.Name.ToLower().Contains(name) || x.Detail.ToLower().Contains(name));
        }

        return res;
    }

    public IEnumerable<GKKArtikel> GetArticlesByName(string name)
    {
        IEnumerable<GKKArtikel> res = null;

        if (!string.IsNullOrEmpty(name))
        {
            name = name.ToLower();
            res = _articlesByGroup.SelectMany(x => x.Value).SelectMany(x => x.Value)
                .Where(x => x.Name.ToLower().Contains(name) || x.Detail.ToLower().Contains(name));
        }

        return res;
    }

    public IEnumerable<GKKArtikel> GetArticlesByNr(string articlenr)
    {
        IEnumerable<GKKArtikel> res = null;

        if (!string.IsNullOrEmpty(articlenr))
        {
            // Prefix match that is case-sensitive: "12" finds "123" and "1299" but not "0123".
            res = _articlesByGroup.SelectMany(x => x.Value).SelectMany(x => x.Value)
                .Where(x => x.Artikelnr.StartsWith(articlenr));
        }

        return res;
    }

    private async Task Load_internal()
    {
        _articlesByGroup = new SortedDictionary<string, SortedDictionary<string, List<GKKArtikel>>>
        {
            { string.Empty, [] }
        };

        var fileName = Path.Combine(Path.GetTempPath(), "OegArtikelListe.txt");
        var q = new GetArtikelListQuery();
        string[] attachments;

        if (File.Exists(fileName))
        {
            var lines = await File.ReadAllLinesAsync(fileName);
            // Parsing the cache fills the index and also yields its MD5, which goes out with the
            // query.
            q.Hash = ByteString.CopyFrom(Fill(lines));
        }

        attachments = await _engine.QueryEx(q);

        if (attachments != null && attachments.Length > 0)
        {
            // Fresh lines replace the index built from the cache instead of merging into it; if
            // none arrive, the cached index stays in use.
            _articlesByGroup = new SortedDictionary<string, SortedDictionary<string, List<GKKArtikel>>>
            {
                { string.Empty, [] }
            };
            Fill(attachments);
            // Caches the new lines for the next load.
            await File.WriteAllLinesAsync(fileName, attachments);
        }
    }

    /// <summary>
    /// Adds the parsed lines to whatever _articlesByGroup already holds and returns the MD5 of all
    /// non-empty lines, each UTF-8 encoded and fed in order without separators. The hash therefore
    /// depends on line content and order but ignores blank lines.
    /// </summary>
    private byte[] Fill(string[] lines)
    {
        byte[] newHash;

        void AddStringToHash(ICryptoTransform cryptoTransform, string textToHash)
        {
            var inBuff = Encoding.UTF8.GetBytes(textToHash);
            cryptoTransform.TransformBlock(inBuff, 0, inBuff.Length, inBuff, 0);
        }

        using (var md5 = MD5.Create())
        {
            var rex = GKKBestellungRegexes.ArticelLinePattern();
            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    AddStringToHash(md5, line);

                    var m = rex.Match(line);

                    if (m.Success)
                    {
                        var group = m.Groups["Gruppe"].Value;

                        if (!_articlesByGroup.ContainsKey(group)) _articlesByGroup.Add(group, new SortedDictionary<string, List<GKKArtikel>>());

                        var artikels = _articlesByGroup[group];
                        var name = m.Groups["Name"].Value;
                        var nr = m.Groups["Artikelnr"].Value;
                        // Duplicate names in one group share a list, and repeated article numbers
                        // are kept as separate entries.
                        if (!artikels.ContainsKey(name)) artikels.Add(name, []);

                        artikels[name].Add(new GKKArtikel
                        {
                            Gruppe = group,
                            Name = name,
                            Artikelnr = nr,
                            Detail = m.Groups["Detail"].Value ?? string.Empty,
                            Inhalt = m.Groups["Inhalt"].Value,
                            Einheit = m.Groups["Einheit"].Value
                        });
                    }
                    else
                        this.Log().Warn(line);
                }
            }

            // The digest is available in Hash only after the final block.
            md5.TransformFinalBlock([], 0, 0);
            newHash = md5.Hash ?? [];
        }

        return newHash;
    }
}
