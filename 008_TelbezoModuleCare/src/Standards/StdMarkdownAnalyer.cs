/*
 * Turns a standards markdown file into data commands. ReadFile reads the whole file and passes the
 * text to ReadMarkdown. ReadMarkdown splits off a YAML front matter block and uses its "type"
 * value to choose a builder. The builders read the markdown body through MarkdownScanner and
 * produce commands for reasons, task tables, task labels or rankings. The commands are only
 * returned and are not executed here.
 */
using YamlDotNet.Serialization;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data;
using Telbezo.Data.Standards;
using Telbezo.Common;
using System.IO;
using System.Text.RegularExpressions;

namespace Telbezo.Module.Care.Standards
{
    public class StdMarkdownAnalyer
    {
		public ICmd[] ReadFile(string filename)
		{
			var markdown = (string)null;
			using (var stream = new StreamReader(filename))
			{
				markdown = stream.ReadToEnd();
			}

			return ReadMarkdown(markdown);
		}

		/// <summary>
		/// Returns an empty array when there is no front matter or the type is not recognised.
		/// </summary>
		public ICmd[] ReadMarkdown(string text)
		{
			var commands = new List<ICmd>();

			var frontMatter = GetFrontMatter(text);
			if (frontMatter == null)
				return commands.ToArray();

			IDictionary<object, object> yaml;
			using (var reader = new StringReader(frontMatter.Item1))
			{
				var deserializer = new Deserializer();
				yaml = (IDictionary<object, object>)deserializer.Deserialize(reader);
			}

			// Each case uses the remaining body text, not the front matter.
			var type = (string)yaml["type"];
			switch (type)
			{
				case "reason":
					{
						var id = Guid.Parse((string)yaml["id"]).ToUidEx();
						string labels = null;
						if (yaml.ContainsKey("labels"))
						{
							// A YAML sequence such as [a, b] becomes one string, with the items
							// joined by LabelHelper's separator.
							labels = string.Join(LabelHelper.Seperatorstring, (yaml["labels"] as System.Collections.IEnumerable).Cast<object>().Select(x => x.ToString()));
						}
						commands.Add(GetCommandForStdReason(id, frontMatter.Item2, labels));
					}
					break;
				case "tasks":
					{
						var id = Guid.Parse((string)yaml["id"]).ToUidEx();
						commands.Add(GetCommandForStdTasks(id, frontMatter.Item2));
					}
					break;
				case "tasklabels":
					// These builders are lazy iterators, so AddRange is what makes them run.
					commands.AddRange(GetStdTaskLabelCommands(frontMatter.Item2));
					break;
				case "taskranking":
					commands.AddRange(GetStdTaskRankingCommands(frontMatter.Item2));
					break;
				case "reasonranking":
					commands.AddRange(GetStdReasonRankingCommands(frontMatter.Item2));
					break;
				default:
					break;

			}

			return commands.ToArray();
		}

		/// <summary>
		/// Splits the text at the "---" lines. Returns the text between them and the text after the
		/// second one. Returns null unless exactly two such lines exist anywhere in the text, so a
		/// third "---" line in the body also causes null. For "---\nid: x\n---\nBody", the result
		/// is ("id: x\n", "Body").
		/// </summary>
		private Tuple<string, string> GetFrontMatter(string text)
		{
			var regex = new Regex(@"^---(\s)*(\n|\r)", RegexOptions.Multiline);
			var matches = regex.Matches(text);

			if (matches.Count != 2)
				return null;

			var start = matches[0].Index + matches[0].Length;
			var length = matches[1].Index - start;
			var frontMatter = text.Substring(start, length);

			// The rest starts right after the closing delimiter and its line break.
			var rest = text.Substring(matches[1].Index+matches[1].Length);

			return new Tuple<string, string>(frontMatter, rest);
		}

		internal ICmd GetCommandForStdReason(Uid id, string markdown, string labels)
		{
			var stdObjects = new StdReason
			{
				Id = id,
				Keyword = MarkdownScanner.GetTitle(markdown) ?? string.Empty,
				Text = markdown ?? string.Empty,
				TagList = labels ?? string.Empty
			};

			// A reason whose markdown has no title produces a delete command for its id instead of
			// a set command.
			if (!string.IsNullOrEmpty(stdObjects.Keyword))
				return new SetStdReason(stdObjects);
			else
				return new DeleteStdReason(id);
		}

		/// <summary>
		/// For each "## Klassifizierung" section, pairs every non-empty item listed under "###
		/// Zuordnung Aufträge" with that section's label string. A section with no labels yields
		/// nothing.
		/// </summary>
		public IEnumerable<SetStdTaskLabels> GetStdTaskLabelCommands(string markdown)
		{
			var sectionsKlass = MarkdownScanner.GetSections(markdown, "## Klassifizierung", true);
			foreach (var sectionKlass in sectionsKlass)
			{
				var tasks = MarkdownScanner.GetList(sectionKlass, "### Zuordnung Aufträge", @"\*");

				var labels = MarkdownScanner.GetLabelList(sectionKlass);
				if (!string.IsNullOrEmpty(labels))
				{
					foreach (var task in tasks.Where(x => !string.IsNullOrEmpty(x)))
					{
						yield return new SetStdTaskLabels(task, labels);
					}
				}
			}

		}

		/// <summary>
		/// Builds one StdTask per row of the table in the "## Aufträge" section. Returns null when
		/// no table data is found. All tasks are sent together in a single SetStdTasks command.
		/// </summary>
		public ICmd GetCommandForStdTasks(Uid id, string markdown)
		{
			var sectionTasks = MarkdownScanner.GetSection(markdown, "## Aufträge", false);
			var rows = MarkdownScanner.GetDataFromMarkdownTable(sectionTasks);
			if (rows == null)
				return null;

			var stdTasks = new List<StdTask>();
			foreach (var x in rows)
			{
				var stdTask =  new StdTask();
				if (x.HasProperty("ID"))
				{
					// Table cells are already typed values, so the ID arrives as a Guid and the
					// Span as a nullable short.
					var guid = (Guid)x.GetProperty("ID");
					stdTask.Id = guid.ToUidEx();
				}

				stdTask.Keyword = (string)x.GetProperty("Keyword");

				if (x.HasProperty("Span"))
				{
					var v = (short?)x.GetProperty("Span");
					// A missing Span column or an empty cell both give 0.
					stdTask.Span = v.HasValue
						? (int)v.Value 
						: 0;
				}
				else
				{
					stdTask.Span = 0;
				}

				stdTask.DataCollection = x.HasProperty("DataCollection") ? x.GetProperty("DataCollection")?.ToString() : string.Empty;
				stdTask.Regex = x.HasProperty("Regex") ? x.GetProperty("Regex")?.ToString() : string.Empty;
				stdTask.Notes = x.HasProperty("Note") ? x.GetProperty("Note")?.ToString() : string.Empty;

				stdTasks.Add(stdTask);
			}

			return new SetStdTasks(id, stdTasks);
		}

		/// <summary>
		/// Ranks run downward from the list length: for items A, B, C the ranks are 3, 2 and 1, so
		/// the first item gets the highest rank.
		/// </summary>
		private IEnumerable<SetStdTaskRanking> GetStdTaskRankingCommands(string markdown)
		{
			var tasks = MarkdownScanner.GetList(markdown, "-").ToArray();

			int rank = tasks.Count();
			foreach (var task in tasks)
			{
				yield return new SetStdTaskRanking(task, rank);
				rank--;
			}
			
		}

		/// <summary>
		/// Follows the same descending scheme as the task ranking.
		/// </summary>
		private IEnumerable<SetStdReasonRanking> GetStdReasonRankingCommands(string markdown)
		{
			var reasons = MarkdownScanner.GetList(markdown, "-").ToArray();

			int rank = reasons.Count();
			foreach (var reason in reasons)
			{
				yield return new SetStdReasonRanking(reason, rank);
				rank--;
			}
		}


	}

}
