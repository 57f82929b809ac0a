/*
 * Gives each answer set its own notifier, created on first request and held weakly, so it goes
 * away when the set does; only code in this assembly can raise its AnswerChanged event.
 */
using System;
using System.Runtime.CompilerServices;

namespace Telbezo.Data.Forms.Questions {
   public sealed class QuestionAnswerChangedEventArgs : EventArgs {
      public QuestionAnswerChangedEventArgs(int fieldId) {
         FieldId = fieldId;
      }
      public int FieldId { get; }
   }

   public sealed class QuestionAnswerNotifier {
      public event EventHandler<QuestionAnswerChangedEventArgs> AnswerChanged;

      /// <summary>
      /// Reports which field's answer changed. If nobody is subscribed, nothing happens.
      /// </summary>
      internal void Raise(int fieldId) {
         AnswerChanged?.Invoke(this, new QuestionAnswerChangedEventArgs(fieldId));
      }
   }
   public static class QuestionAnswerNotifications {
      private static readonly ConditionalWeakTable<IQuestionAnswerSet, QuestionAnswerNotifier> _notifiers = new ConditionalWeakTable<IQuestionAnswerSet, QuestionAnswerNotifier>();

      /// <summary>
      /// Repeated calls with the same set return the same notifier, so subscribers and raisers meet
      /// on one instance.
      /// </summary>
      public static QuestionAnswerNotifier For(IQuestionAnswerSet set) => _notifiers.GetOrCreateValue(set);
   }
}
