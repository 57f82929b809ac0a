/*
 * Splits a regex into display parts: literal text and named inputs. Parse scans parenthesised
 * groups, nested at most one level deep, and turns each group holding a (?<name>...) capture into
 * an input entry, optionally wrapped by pre and post literal entries. All other text becomes
 * literal value entries, and given sample text, a match then fills the inputs. GetText joins
 * entries back into one string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Controls;
public class SimpleRegexParser
{
  public SimpleRegexParser()
  {
  }
  /// <summary>
  /// Example: "(?&lt;area&gt;\d{3})-(?&lt;nr&gt;\d+)" with text "030-1234" yields input area="030",
  /// literal "-" and input nr="1234". An empty pattern yields no entries.
  /// </summary>
  public Entry[] Parse(string pattern, string text = null)
  {
    // Escaped parentheses become %28 and %29, so findGroups does not treat them as group
    // delimiters.
    var regexStr = EscapeRegex(pattern);
    var ret = new List<Entry>();
    if (!string.IsNullOrEmpty(regexStr))
    {
      var sb = new StringBuilder();
      var grouping = findGroups.Match(regexStr);
      var lastIndex = 0;
      while (grouping.Success)
      {
        // add text until now ...
        if (lastIndex < grouping.Index)
        {
          sb.Append(regexStr.Substring(lastIndex, grouping.Index - lastIndex));
          lastIndex = grouping.Index;
        }
        // check if this is a new input or part of sb
        var r = prePatternPostGroupAnalyser.Match(grouping.Value);
        // Only a whole match of the analyser counts as an input. A group without a named capture,
        // such as (a|b), is kept verbatim in the literal text.
        if (r.Success)
        {
          // before we deal with a new input everything we collected must be handled
          if (sb.Length > 0)
          {
            ret.Add(Entry.CreateValue(UnescapeRegex(sb.ToString())));
            sb = new StringBuilder();
          }
          ret.AddRange(ParseRegex(r));
        }
        else
        {
          sb.Append(grouping.Value);
        }
        // handled rest of match
        lastIndex = grouping.Index + grouping.Length;
        grouping = grouping.NextMatch();
      }
      if (lastIndex < regexStr.Length)
      {
        sb.Append(regexStr.Substring(lastIndex));
      }
      if (sb.Length > 0)
      {
        ret.Add(Entry.CreateValue(UnescapeRegex(sb.ToString())));
      }
    }
    if (!string.IsNullOrEmpty(text))
    {
      var m = Regex.Match(text, pattern);
      if (m.Success)
      {
        foreach (var e in ret.Where(x => x.Name != null && string.IsNullOrEmpty(x.Value)))
        {
          e.Value = m.Groups[e.Name].Value;
        }
      }
    }
    return ret.ToArray();
  }
  /// <summary>
  /// Group text consists of optional leading "(" parts, one or more complete inner groups, optional
  /// closing parts, and then an optional "?" that marks the group optional.
  /// </summary>
  private static readonly Regex findGroups = new Regex(@"((\([^()]*)*(\([^()]*\))+([^()]*\))*)\??");

  public string GetText(IEnumerable<Entry> entries)
  {
    var sb = new StringBuilder();
    foreach (var e in entries)
    {
      var add = !string.IsNullOrEmpty(e.Value);
      if (add &&
          !string.IsNullOrEmpty(e.DependsOn))
      {
          // A value tied to an optional group is emitted only when the first entry with that name
          // has a non-empty value.
          add = !string.IsNullOrEmpty(entries.Where(x => x.Name == e.DependsOn)
                                             .Select(x => x.Value)
                                             .FirstOrDefault());
        }
        if (add)
      {
          sb.Append(e.Value);
        }
      }
    return sb.ToString();
  }

  private static readonly string nameAndPattern = @"\(\?<(?<name>\w+)>(?<pattern>.+?)\)";
  /// <summary>
  /// Matches either a wrapper group (pre(?&lt;name&gt;pattern)post) with an optional "?", or a bare
  /// (?&lt;name&gt;pattern), anchored to the whole group text.
  /// </summary>
  private static readonly Regex prePatternPostGroupAnalyser = new Regex(
    @"^((\((?<pre>.*?)" +
    nameAndPattern +
    "(?<post>.*?)\\)(?<optional>\\?)?)|" +
    nameAndPattern +
    ")$");

  /// <summary>
  /// Example: "(ext (?&lt;ext&gt;\d+);)?" gives the literals "ext " and ";", both depending on ext,
  /// around the input ext. GetText therefore drops both literals when ext is empty.
  /// </summary>
  internal IEnumerable<Entry> ParseRegex(Match groupMatch)
  {
    var pre = groupMatch.Groups["pre"].Value;
    var post = groupMatch.Groups["post"].Value;
    var name = groupMatch.Groups["name"].Value;
    var pattern = groupMatch.Groups["pattern"].Value;
    var optional = groupMatch.Groups["optional"].Value == "?";
    if (!string.IsNullOrEmpty(pre))
    {
      yield return Entry.CreateValue(UnescapeRegex(pre), optional ? name : null);
    }
    yield return Entry.CreateInput(name, pattern);
    if (!string.IsNullOrEmpty(post))
    {
      yield return Entry.CreateValue(UnescapeRegex(post), optional ? name : null);
    }
  }

  #region Escaping/Unescaping
  private string EscapeRegex(string t)
  {
    return (t ?? string.Empty)
      .Replace(@"\(", "%28")
      .Replace(@"\)", "%29");
  }
  private string UnescapeRegex(string t)
  {
    return (t ?? string.Empty)
      .Replace("%28", "(")
      .Replace("%29", ")");
  }
  #endregion

  //--------------------------------------------------------------------------
  public class Entry : NotifyPropertyChangedBase
  {
    private Entry()
    {
    }
      public static Entry CreateValue(string value, string dependsOn = null)
      {
          return new Entry { Value = value, DependsOn = dependsOn};
      }
      public static Entry CreateInput(string name, string pattern)
      {
          return new Entry { Name = name, Pattern = pattern};
      }
    public string Name { get; private set; }
    public string DependsOn { get; private set; }
    public string Pattern { get; private set; }
    public string Value { get; set; }
  }
}
