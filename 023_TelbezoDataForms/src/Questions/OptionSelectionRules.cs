/*
 * Works out which options of a resolved option list can currently be selected, using each option's
 * Exclusive, Persistent and NoteOnly flags. For() builds one rule set per option array and caches
 * it by array reference, and an empty or null array gets the shared None instance. IsEnabled
 * answers for a single key against the current selection, and DisabledOptions runs it over every
 * key. Keys are option Ids turned into strings, so callers must pass keys in the same form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Telbezo.Data.Forms.Questions {
   /// <summary>
   /// Mutual-exclusion + persistence rules for a resolved option set.
   /// Resolves per-Option Exclusive/Persistent flags into O(1) lookups, provides
   /// IsEnabled() to gate selection, and DisabledOptions() to list the options that cannot be selected.
   /// </summary>
   public sealed class OptionSelectionRules {
      /// <summary>
      /// Holds only options that carry at least one flag, so a key missing here is a plain,
      /// unrestricted option.
      /// </summary>
      private readonly IReadOnlyDictionary<string, Option> _byOption;
      private static readonly ConditionalWeakTable<object[], OptionSelectionRules> _cache = new ConditionalWeakTable<object[], OptionSelectionRules>();

      private OptionSelectionRules(IEnumerable<Option> options) {
         // Options with the same key are collapsed; the first option seen wins.
         _byOption = options.Where(HasRule)
                            .GroupBy(o => string.Concat(o.Id))
                            .ToDictionary(g => g.Key, g => g.First());
         // Only one exclusive key is kept. It is null when no option is exclusive.
         ExclusiveOption = _byOption.Where(x => x.Value.Exclusive)
                                    .Select(x => x.Key)
                                    .FirstOrDefault();
      }
      public static readonly OptionSelectionRules None = new OptionSelectionRules(Array.Empty<Option>());
      public static OptionSelectionRules For(object[] resolvedOptions) {
         if (resolvedOptions is null || resolvedOptions.Length <= 0) {
            return None;
         }
         // The cache is keyed on the array instance, not its contents, so equal arrays held in
         // separate instances each build their own rules. Entries that are not Option, such as
         // plain strings, are skipped.
         return _cache.GetValue(resolvedOptions,
                                o => new OptionSelectionRules(o.OfType<Option>()));
      }
      private static bool HasRule(Option option)
      => option is not null && (option.Exclusive || option.Persistent || option.NoteOnly);
      public bool IsEmpty => _byOption.Count == 0;
      public string ExclusiveOption { get; }
      private Option OptionFor(string key) =>
      key is not null && _byOption.TryGetValue(key, out var o) ? o : null;
      public bool IsExclusive(string key) => OptionFor(key)?.Exclusive ?? false;
      public bool IsPersistent(string key) => OptionFor(key)?.Persistent ?? false;
      public bool IsNoteOnly(string key) => OptionFor(key)?.NoteOnly ?? false;
      public bool IsEnabled(string key, IEnumerable<string> selectedKeys) {
         if (IsEmpty || key is null) return true;
         // Turns the selection into a collection once, so Contains and Any below do not enumerate
         // a lazy sequence again.
         ICollection<string> selected = selectedKeys as ICollection<string>
                                        ?? (selectedKeys?.ToArray() ?? Array.Empty<string>());
         // An option that is already selected stays enabled, so it can still be cleared. A
         // persistent option is never blocked.
         if (selected.Contains(key) || IsPersistent(key)) return true;
         // Example: if "9" is exclusive and "1" has no flags, then with {"1"} selected, "9" is
         // disabled. With only a persistent key selected, "9" stays enabled.
         if (IsExclusive(key)) return !selected.Any(k => IsNormal(k));
         // Example: with {"9"} selected, a normal key such as "1" is disabled because the
         // exclusive option is taken.
         return ExclusiveOption is null || !selected.Contains(ExclusiveOption);
      }
      public IEnumerable<string> DisabledOptions(IEnumerable<string> allKeys, IEnumerable<string> selectedKeys) {
         if (IsEmpty || allKeys is null)
            return Array.Empty<string>();

         // Copies the selection to an array once. An array is already an ICollection<string>, so
         // IsEnabled reuses it for each key without copying again.
         var selected = selectedKeys?.ToArray() ?? Array.Empty<string>();
         var disabled = new List<string>();

         disabled.AddRange(allKeys.Where(k => !IsEnabled(k, selected)));

         return disabled.AsReadOnly();
      }
      private bool IsNormal(string key) {
         Option o = OptionFor(key);
         // Note-only options and keys with no rule count as normal, so selecting them blocks the
         // exclusive option.
         return o is null || (!o.Exclusive && !o.Persistent);
      }
   }
}
