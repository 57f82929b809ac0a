/*
 * Turns a question set's flat question list into display entries and gives each question its
 * option list in a form the UI can use. Runs of questions that share a group name become one group
 * entry, and each entry's kind is chosen from its question type. Option lists are cached per
 * source object, so repeated calls return the same array and the selection rules cached on that
 * array are reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Telbezo.Data.Forms.Questions {

   public static class QuestionSetExtensions {
      private static readonly ConditionalWeakTable<IHasOptions, object[]> _optionsCache = new ConditionalWeakTable<IHasOptions, object[]>();

      public static IQuestionEntry[] GetQuestionEntries(this IQuestionAnswerSet qaset) {
         List<IQuestionEntry> result = new List<IQuestionEntry>();
         List<IQuestionEntry> tempGroup = null;

         // Only back-to-back questions with the same group name are grouped. Example: groups A, A,
         // none, A, B give [Group(A,A), entry, Group(A), Group(B)].
         foreach (Question question in qaset.QuestionSet.Questions) {
            if (!string.IsNullOrEmpty(question.QuestionGroup)) {
               if (tempGroup is null) {
                  tempGroup = new List<IQuestionEntry>();
               }
               else if (tempGroup[0].Question.QuestionGroup != question.QuestionGroup) {
                  result.Add(new QuestionEntryGroup(qaset, tempGroup.ToArray()));
                  tempGroup = new List<IQuestionEntry>();
               }
               tempGroup.Add(Create(qaset, question.FieldId));
            }
            else {
               if (tempGroup is not null) {
                  result.Add(new QuestionEntryGroup(qaset, tempGroup.ToArray()));
                  tempGroup = null;
               }
               result.Add(Create(qaset, question.FieldId));
            }
         }

         // Closes a group still open when the list ends on grouped questions.
         if (tempGroup is not null) {
            result.Add(new QuestionEntryGroup(qaset, tempGroup.ToArray()));
            tempGroup = null;
         }

         return result.ToArray();
      }
      public static object[] GetOptions(this IHasOptions source) {
         // Computed once per source. OptionTexts wins over Options, and later changes to either
         // list are not seen through the cached array.
         return _optionsCache.GetValue(source,
                                       (s => s.OptionTexts != null ? s.OptionTexts.ToArray() : s.Options != null ? s.Options.ToArray() : Array.Empty<object>()));
      }
      public static object[] GetOptions(this QuestionSet set, Question question) {
         if (question is null) {
            return Array.Empty<object>();
         }

         // A question's own options take priority. Only when it has none are the options of its
         // group used.
         if (question.OptionTexts != null || question.Options != null) {
            return GetOptions(question);
         }

         QuestionGroup group = set.GroupById(question.QuestionGroup);
         return (group is null) ? Array.Empty<object>() : GetOptions(group);
      }
      public static SelectItem[] ToSelectItems(this IEnumerable<object> options) {
         // Option values come from the Id formatted as text, matching the keys
         // OptionSelectionRules uses. Text options use the same string as value and display, and
         // anything else becomes an empty item.
         return options.Select(o => o switch { Option option => new SelectItem($"{option.Id}", option.Display, option.Score),
                                               string text
                                                  => new SelectItem(text, text),
                                               _ => new SelectItem(string.Empty, string.Empty)})
                       .ToArray();
      }
      private static IQuestionEntry Create(IQuestionAnswerSet qaset, int fieldId) {
         var question = qaset.QuestionSet.ByFieldId(fieldId);
         // A field id the set cannot resolve still gets a plain entry, so the entry list keeps its
         // position.
         if (question is null) {
            return new Telbezo.Data.Forms.Questions.QuestionEntry(qaset, fieldId);
         }
         return QuestionKinds.For(question.Type).CreateEntry(qaset, fieldId);
      }
   }
}
