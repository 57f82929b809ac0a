/*
 * Builds the completion entries the editor shows after each typed character. On the first line it
 * tries, in order, a title query ending in '?', a one- or two-character title query and a trailing
 * fragment of " i.V.m.", offering word replacements from the titles given to SetTitles. Otherwise,
 * lines holding only a header marker or a dash plus one character are completed from the templates
 * collected by AddMarkdown. IgnoreThisHeaders must come before the first AddMarkdown, since the
 * ignore list reaches the template provider only when it is created.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using System.Text.RegularExpressions;
using Telbezo.Common;

namespace Telbezo.Infrastructure.MDEditor
{
    public partial class MDCompletionDataProvider : IMDCompletionDataProvider
    {
        private IEnumerable<string>? _ignoreHeaders;
        private IEnumerable<string>? _titles;
        private MarkdownTextCompletionProvider? _textCompletionProvider;

        public void IgnoreThisHeaders(IEnumerable<string>? ignoreHeaders)
        {
            _ignoreHeaders = ignoreHeaders;
        }

        /// <summary>
        /// Drops all templates; the next AddMarkdown starts a new provider with the ignore list
        /// current at that moment.
        /// </summary>
        public void ResetTemplates()
        {
            _textCompletionProvider = null;
        }

        public void AddMarkdown(string markdown)
        {
            if (_textCompletionProvider == null)
                _textCompletionProvider = new MarkdownTextCompletionProvider(_ignoreHeaders);
            _textCompletionProvider.AddTemplate(markdown);
        }

        public void SetTitles(IEnumerable<string>? titles)
        {
            _titles = titles;
        }

        public IEnumerable<string>? GetTitles()
        {
            return _titles;
        }

        /// <summary>
        /// Appends to list and returns true when list is non-empty afterwards, which also counts
        /// entries it held before; a null list or position returns false and changes nothing.
        /// </summary>
        public bool GetForTextEntered(IMDPositionProvider? mdPosition, List<ICompletionData>? list)
        {
            bool hasData = false;

            if (list != null && mdPosition != null)
            {
                string text = mdPosition.GetCurrentLineText();

                bool found = false;

                if (mdPosition.IsInFirstLine)
                {
                    List<Tuple<string, string>> tuples = [];

                    // derive some information from the first line
                    Match match = matchFindStandardFragment().Match(text);
                    if (match.Success)
                    {
                        found = true;
                        if (_titles != null)
                        {
                            string title = match.Groups["title"].Value;
                            // Titles containing the fragment anywhere, ignoring case, are offered:
                            // "# fall?" gives title "fall" and replace "fall?", so "Abfall" is
                            // proposed in place of "fall?".
                            if (!String.IsNullOrEmpty(title))
                                tuples.AddRange(_titles.Where(x => !String.IsNullOrEmpty(x) && x.Contains(title, StringComparison.InvariantCultureIgnoreCase)).Select(x => new Tuple<string, string>(match.Groups["replace"].Value, x)));
                        }
                    }
                    if (!found)
                    {
                        match = matchFindStandardBeginning().Match(text);
                        if (match.Success)
                        {
                            found = true;
                            if (_titles != null)
                            {
                                string title = match.Groups["title"].Value;
                                if (!String.IsNullOrEmpty(title))
                                {
                                    Regex expression;
                                    // One character must start the title, two may start any
                                    // space-separated word: "# a?" builds ^a, "# ab?" builds (^|
                                    // )ab, so "Neue Abgabe" matches the latter.
                                    if (title.Length < 2)
                                        expression = new Regex($"^{title}", RegexOptions.IgnoreCase);
                                    else
                                        expression = new Regex($"(^| ){title}", RegexOptions.IgnoreCase);

                                    tuples.AddRange(_titles.Where(x => !String.IsNullOrEmpty(x) && expression.IsMatch(x)).Select(x => new Tuple<string, string>(match.Groups["replace"].Value, x)));
                                }
                            }
                        }
                    }
                    if (!found)
                    {
                        match = matchFindIVM().Match(text);
                        if (match.Success)
                        {
                            found = true;
                            // The whole matched tail is replaced by the literal, so a line ending
                            // in "ivm" gets " i.V.m." in its place.
                            tuples.Add(new Tuple<string, string>(match.Value, " i.V.m."));
                        }
                    }
                    list.AddRange(tuples.Select(x => new CompletionOfWordData(mdPosition.Position, x.Item1, x.Item2)));
                }

                if (!found && _textCompletionProvider != null)
                {
                    string[] headers = mdPosition.GetHeaders();
                    // obtain current input
                    IEnumerable<string>? templates = null;
                    Match match = matchStart().Match(text);

                    if (match.Success)
                    {
                        // A line like "## " asks for proposals by header position, a line like "-
                        // a" for template lines starting with that text; the current headers are
                        // passed in reverse order.
                        if (match.Value.StartsWith('#'))
                            templates = _textCompletionProvider.GetProposalsFromPosition(match.Value, headers.Reverse());
                        else
                            templates = _textCompletionProvider.GetProposalsThatStartWith(match.Value, headers.Reverse());
                    }

                    if (templates != null)
                        list.AddRange(templates.Where(x => !String.IsNullOrEmpty(x)).Select(x => new CompletionOfLineData(mdPosition.Position, text, x)));
                }

                hasData = list.Count != 0;
            }
            return hasData;
        }

        /// <summary>
        /// Matches whole lines made of one or more '#' and a space, or a dash, a space and one word
        /// character.
        /// </summary>
        [GeneratedRegex("^(#+ |- \\w)$")]
        private static partial Regex matchStart();

        /// <summary>
        /// After a leading '#' or "i.v.m." and a space, captures a title of at least three word,
        /// space, digit or . , / characters ending in '?' at line end; the lookahead rejects titles
        /// containing "i.v.m.".
        /// </summary>
        [GeneratedRegex(@"(^\#|i\.v\.m\.) (?<replace>(?<title>(?!.*i\.v\.m\..*)[\w \d\.,/]{3,})\?)$", RegexOptions.IgnoreCase, "de-AT")]
        private static partial Regex matchFindStandardFragment();

        /// <summary>
        /// Same shape, but the title is one or two word characters, so "# ab?" lands here and not
        /// in the fragment pattern.
        /// </summary>
        [GeneratedRegex(@"(^\#|i\.v\.m\.) (?<replace>(?<title>(?!.*i\.v\.m\..*)\w{1,2})\?)$", RegexOptions.IgnoreCase, "de-AT")]
        private static partial Regex matchFindStandardBeginning();

        /// <summary>
        /// Matches a line ending in "ivm", or in a space optionally followed by "i." and then steps
        /// toward "i.v.m." such as "v", "v." or "v.m".
        /// </summary>
        [GeneratedRegex(@"( (i\.(v((\.)?(m(\.)?)?)?)?)|ivm)$", RegexOptions.IgnoreCase, "de-AT")]
        private static partial Regex matchFindIVM();
    }
}
