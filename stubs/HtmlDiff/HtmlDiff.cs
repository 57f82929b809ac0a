// Stand-in for htmldiff.net's HtmlDiff.HtmlDiff (the members Telbezo.Data.Views calls): the two
// HTML texts are cut into tags, block expressions, words and whitespace, DiffPlex diffs the pieces,
// and the result is the new text with removed words in <del class='diffdel'>, added ones in
// <ins class='diffins'>, replaced ones in del/ins of class 'diffmod'. Removed tags are dropped,
// added tags kept.
using System.Text;
using System.Text.RegularExpressions;
using DiffPlex;

namespace HtmlDiff
{
    public class HtmlDiff
    {
        private readonly string _oldText;
        private readonly string _newText;
        private readonly List<Regex> _blockExpressions = new();

        public HtmlDiff(string oldText, string newText)
        {
            _oldText = oldText;
            _newText = newText;
        }

        /// <summary>Whitespace runs count as equal whatever they hold.</summary>
        public bool IgnoreWhitespaceDifferences { get; set; }

        /// <summary>An unchanged run between two changes that is smaller than this share of
        /// (change before + run + change after) is shown as changed too.</summary>
        public double OrphanMatchThreshold { get; set; }

        /// <summary>Kept for the callers; DiffPlex's diff has no setting it maps to.</summary>
        public double RepeatingWordsAccuracy { get; set; } = 1d;

        /// <summary>Text matching the expression is diffed as one piece.</summary>
        public void AddBlockExpression(Regex expression) => _blockExpressions.Add(expression);

        public string Build()
        {
            var r = Differ.Instance.CreateDiffs(_oldText, _newText, IgnoreWhitespaceDifferences, false, new Chunker(_blockExpressions));
            var (o, n) = (r.PiecesOld, r.PiecesNew);
            var sb = new StringBuilder();
            var b = 0;
            foreach (var (da, dc, ib, ic) in MergeOrphans(r.DiffBlocks.Select(x => (x.DeleteStartA, x.DeleteCountA, x.InsertStartB, x.InsertCountB)).ToList(), o))
            {
                Append(sb, n, b, ib);
                var cls = dc > 0 && ic > 0 ? "diffmod" : null;
                Wrap(sb, "del", cls ?? "diffdel", o, da, dc, false);
                Wrap(sb, "ins", cls ?? "diffins", n, ib, ic, true);
                b = ib + ic;
            }
            Append(sb, n, b, n.Count);
            return sb.ToString();
        }

        private List<(int, int, int, int)> MergeOrphans(List<(int da, int dc, int ib, int ic)> blocks, IReadOnlyList<string> old)
        {
            for (var i = 0; i + 1 < blocks.Count; i++)
            {
                var (x, y) = (blocks[i], blocks[i + 1]);
                var run = Words(old, x.da + x.dc, y.da);
                var around = Math.Max(x.dc, x.ic) + Math.Max(y.dc, y.ic) + run;
                if (run < OrphanMatchThreshold * around)
                {
                    blocks[i] = (x.da, y.da + y.dc - x.da, x.ib, y.ib + y.ic - x.ib);
                    blocks.RemoveAt(i + 1);
                    i--;
                }
            }
            return blocks.Select(x => (x.da, x.dc, x.ib, x.ic)).ToList();
        }

        private static int Words(IReadOnlyList<string> pieces, int from, int to)
        {
            var c = 0;
            for (var i = from; i < to; i++) if (!string.IsNullOrWhiteSpace(pieces[i]) && !IsTag(pieces[i])) c++;
            return c;
        }

        private static void Append(StringBuilder sb, IReadOnlyList<string> pieces, int from, int to)
        {
            for (var i = from; i < to; i++) sb.Append(pieces[i]);
        }

        private static void Wrap(StringBuilder sb, string tag, string cls, IReadOnlyList<string> pieces, int from, int count, bool keepTags)
        {
            var open = false;
            for (var i = from; i < from + count; i++)
            {
                if (IsTag(pieces[i]))
                {
                    if (open) { sb.Append($"</{tag}>"); open = false; }
                    if (keepTags) sb.Append(pieces[i]);
                    continue;
                }
                if (!open) { sb.Append($"<{tag} class='{cls}'>"); open = true; }
                sb.Append(pieces[i]);
            }
            if (open) sb.Append($"</{tag}>");
        }

        private static bool IsTag(string piece) => piece.Length > 1 && piece[0] == '<' && piece[^1] == '>';

        private sealed class Chunker(List<Regex> blocks) : IChunker
        {
            public IReadOnlyList<string> Chunk(string text)
            {
                var pattern = string.Concat(blocks.Select(x => $"(?:{x})|")) + @"<[^>]+>|&#?\w+;|\w+|\s+|.";
                return Regex.Matches(text, pattern, RegexOptions.Singleline).Select(m => m.Value).ToArray();
            }
        }
    }
}
