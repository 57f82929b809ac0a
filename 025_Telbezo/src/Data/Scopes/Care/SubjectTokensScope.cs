/*
 * Folds each token's data collection into the front of its note, empties the collection, then
 * splits subjects into two name lookups by whether they carry tokens. The constructor does it all
 * once: it copies the input into an array, rewrites notes in place, then resolves one name per
 * entry. The properties then return names ordered by name, and GetTokens returns one subject's
 * tokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs.SubjectsQuery;

namespace Telbezo.Data.Scopes.Care
{
    public class SubjectTokensScope
    {
        readonly IdWithTokens[] _list;
        readonly Dictionary<Uid, string> _namesWithoutTokens;
        readonly Dictionary<Uid, string> _namesWithTokens;

        public SubjectTokensScope(IEnumerable<IdWithTokens> list, Func<Uid, string> resolveName)
        {
            // Copied to an array so AddDataCollectionToNote and GetTokens work on the same fixed
            // set of entries.
            _list = list.ToArray();

            // combine/concat all available token datacollections into token note's
            AddDataCollectionToNote();

            _namesWithTokens = new Dictionary<Uid, string>();
            _namesWithoutTokens = new Dictionary<Uid, string>();

            foreach (var x in list)
            {
                // but here, we don't need the tokens.
                var name = resolveName(x.Id);

                // A null token list and an empty one both count as having no tokens.
                if (x.Tokens != null && x.Tokens.Count > 0)
                {
                    // Dictionary.Add throws on a repeated Id, so each Id may appear only once in
                    // the input.
                    _namesWithTokens.Add(x.Id, name);
                }

                else
                {
                    _namesWithoutTokens.Add(x.Id, name);
                }
            }
        }

        #region properties

        public IEnumerable<KeyValuePair<Uid, string>> WithoutTokens => _namesWithoutTokens.OrderBy(x => x.Value);
        public IEnumerable<string> WithoutTokenNames => WithoutTokens.Select(x => x.Value);

        public IEnumerable<KeyValuePair<Uid, string>> WithTokens => _namesWithTokens.OrderBy(x => x.Value);

        public bool AnyEntriesWithoutTokens => _namesWithoutTokens.Count > 0;
        public bool AnyEntriesWithTokens => _namesWithTokens.Count > 0;

        #endregion

        #region methods 

        void AddDataCollectionToNote()
        {
            var converter = new DataCollectionOfToken2StringFormater();
            // iterate over Ids/entries, bei each token.

            var tokens = _list
                .Where(x => x.Tokens != null)
                .SelectMany(x => x.Tokens);

            foreach (var token in tokens)
            {
                if (token.DataCollection != null && token.DataCollection.Count > 0)
                {
                    var noteFromUserFields = converter.Resolve(token);

                    if (!string.IsNullOrEmpty(token.Note))
                    {
                        // If the data text is "A" and the note is "B", the note becomes "A", a
                        // newline, then "B".
                        token.Note = noteFromUserFields + Environment.NewLine + token.Note;
                    }
                    else
                    {
                        token.Note = noteFromUserFields;
                    }

                    // Once the collection is emptied, the Count check above fails for this token,
                    // so its data text is not added to the note twice.
                    token.DataCollection.Clear(); // else the client will resolve data collection first.
                }
            }
        }

        public TToken[] GetTokens(Uid id)
        {
            // Every entry matching the id is merged, and an unknown id gives an empty array.
            return _list
                .Where(x => x.Id == id)
                .SelectMany(x => x.Tokens ?? Enumerable.Empty<TToken>())// can be null.
                .ToArray();
        }

        #endregion
    }
}
