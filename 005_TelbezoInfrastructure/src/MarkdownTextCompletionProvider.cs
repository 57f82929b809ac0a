/*
 * Builds a tree from markdown lines, keyed by the headers above each line, and answers completion
 * queries against it. AddTemplate merges each non-empty line of a template into an XmlDocument
 * under a root element. It nests one line element per header that MarkdownScanner reports for the
 * line's position, and it skips lines whose headers match the ignore list.
 * GetProposalsFromPosition and GetProposalsThatStartWith turn a header path into an XPath query
 * and collect distinct value attributes from the matching nodes. ToXPathLiteral quotes every value
 * placed in a query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Telbezo.Common;

namespace Telbezo.Infrastructure
{
    public class MarkdownTextCompletionProvider
    {
        /// <summary>
        /// Stays null until the first non-empty template arrives, so both query methods return an
        /// empty list before that; later templates merge into the same tree.
        /// </summary>
        private XmlDocument _doc = null;
        private readonly List<string> _ignoreHeaders;

        /// <param name="ignoreHeaders">Pfad "/mein/filter/bezeichner" wird in der Providersuche ignoriert</param>
        public MarkdownTextCompletionProvider(IEnumerable<string> ignoreHeaders = null)
        {
            // Copied into a list so that the Intersect in AddTemplate compares against a fixed set
            // of single header strings.
            _ignoreHeaders = new List<string>(ignoreHeaders ?? Array.Empty<string>());
        }

        public void AddTemplate(string markdown)
        {
            if (!string.IsNullOrEmpty(markdown))
            {
                // leere XML-Struktur anlegen
                if (_doc == null)
                {
                    _doc = new XmlDocument();
                    _doc.AppendChild(_doc.CreateNode(XmlNodeType.Element, "root", null));
                }

                // Zeilen einzeln in XML aufnehmen
                int cursorPos = 0;
                // The Multiline "^.+$" pattern skips empty lines, so cursorPos is taken from each
                // match's index, plus one newline between matches.
                var matches = Regex.Matches(markdown, "^.+$", RegexOptions.Multiline);
                for (int i = 0; i < matches.Count; i++)
                {
                    var match = matches[i];

                    // Zeilen aufnehmen
                    cursorPos = match.Index + match.Length;
                    // Example: for "# A\nfoo" the first match "# A" has index 0 and length 3, so
                    // cursorPos is 4; "foo" at index 4 is the last match, so cursorPos is 7.
                    if (i < matches.Count - 1)
                    {
                        // Newline auch verrechnen
                        cursorPos += 1;
                    }
                    // "." also matches a carriage return, so in CRLF text the match ends with
                    // '\r'; TrimEnd strips it before the line is compared or stored.
                    var line = match.Value.TrimEnd();

                    // XML-Struktur-Dokument setzen
                    if (!string.IsNullOrEmpty(line))
                    {
                        var cur = (XmlElement)_doc.ChildNodes[0];
                        // Each header returned for this position becomes one nesting level below
                        // root, in the reversed order of the scanner's list.
                        var headers = MarkdownScanner.GetHeadersForPosition(markdown, cursorPos).Reverse().ToList();
                        // The whole line is dropped when any one of its headers equals an ignore
                        // entry.
                        if (!headers.Intersect(_ignoreHeaders).Any())
                        {
                            foreach (var header in headers)
                            {
                                // An existing header node with the same value is reused, so lines
                                // under the same headers share one branch across all templates.
                                var elm = cur.SelectSingleNode(string.Format("./line[@value = {0}]", ToXPathLiteral(header))) as XmlElement;
                                if (elm == null)
                                {
                                    elm = (XmlElement)_doc.CreateNode(XmlNodeType.Element, "line", null);
                                    elm.SetAttribute("value", header);
                                    cur.AppendChild(elm);
                                }
                                cur = elm;
                            }

                            // A line equal to the value of the node just reached, such as a header
                            // that is its own last header, is not added as a child; a line already
                            // present under the same parent is not added twice.
                            if (cur.GetAttribute("value") != line)
                            {
                                if (cur.SelectSingleNode(string.Format("./line[@value = {0}]", ToXPathLiteral(line))) == null)
                                {
                                    var elm = (XmlElement)_doc.CreateNode(XmlNodeType.Element, "line", null);
                                    elm.SetAttribute("value", line);
                                    cur.AppendChild(elm);
                                }
                            }
                        }
                    }
                }
            }
        }

        public IEnumerable<string> GetProposalsFromPosition(string start, IEnumerable<string> position)
        {
            var res = new List<string>();
            if (_doc != null)
            {
                string query = "/root";
                if (position != null)
                {
                    foreach (var item in position)
                    {
                        // An entry starting with "# " becomes a wildcard step into any child line;
                        // every other entry must match a line value exactly.
                        if (item.StartsWith("# "))
                        {
                            query = string.Format("{0}/line", query);
                        }
                        else
                        {
                            query = string.Format("{0}/line[@value = {1}]", query, ToXPathLiteral(item));
                        }
                    }
                }

                var nodes = _doc.SelectNodes(query);
                // For each matched node, the children come first, then the following siblings of
                // the node and of each ancestor, so later lines of the enclosing sections are
                // offered too. The prefix test is case-sensitive and culture-aware, and the list
                // keeps the order of first sight without duplicates.
                foreach (XmlElement node in nodes)
                {
                    foreach (var childNode in node.ChildNodes.OfType<XmlElement>())
                    {
                        var cv = childNode.GetAttribute("value");
                        if (cv != null)
                        {
                            if (string.IsNullOrEmpty(start) || cv.StartsWith(start))
                            {
                                if (!res.Contains(cv))
                                {
                                    res.Add(cv);
                                }
                            }
                        }
                    }

                    foreach (var followedNode in node.SelectNodes("ancestor-or-self::*/following-sibling::line").OfType<XmlElement>())
                    {
                        var cv = followedNode.GetAttribute("value");
                        if (cv != null)
                        {
                            if (string.IsNullOrEmpty(start) || cv.StartsWith(start))
                            {
                                if (!res.Contains(cv))
                                {
                                    res.Add(cv);
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        public IEnumerable<string> GetProposalsThatStartWith(string startsWith, IEnumerable<string> position)
        {
            List<string> res = new List<string>();
            if (_doc != null)
            {
                string query = "/root";
                if (position != null)
                {
                    foreach (var item in position)
                    {
                        if (item.StartsWith("# "))
                        {
                            query = string.Format("{0}/line", query);
                        }
                        else
                        {
                            query = string.Format("{0}/line[@value = {1}]", query, ToXPathLiteral(item));
                        }
                    }
                }
                // The descendant step returns lines at any depth below the position, not only
                // children and siblings. With a null position the query is /root//line, which
                // covers every stored line. The prefix test here ignores case.
                query = string.Format("{0}//line", query);

                var nodes = _doc.SelectNodes(query);
                foreach (XmlElement node in nodes)
                {
                    var cv = node.GetAttribute("value");
                    if (cv.StartsWith(startsWith, StringComparison.InvariantCultureIgnoreCase) && !res.Contains(cv))
                    {
                        res.Add(cv);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the live document itself, which is null before the first template.
        /// </summary>
        internal XmlDocument GetDocument()
        {
            return _doc;
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape character, so the quote kind depends on the
        /// content. A value with both kinds is split: O'Neil"s becomes concat('O', "'", 'Neil"s').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }
    }
}
