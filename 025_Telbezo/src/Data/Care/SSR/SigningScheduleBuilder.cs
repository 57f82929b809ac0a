/*
 * Builds the ordered list of signing schedules for one signing subject. Each plan task is expanded
 * into schedules over its own period, clipped to the subject's option range. Recorded tokens are
 * then attached to matching schedules or added as separate entries, postponed entries are linked
 * in both directions, and empty token owners are filled from the subject's initials. GetSchedules
 * runs these steps in a fixed order on one shared list, which the later steps change in place by
 * replacing, removing and adding entries. Tokens are attached before postponements are linked
 * because the linking steps read each entry's TaskToken.
 */
using Telbezo.Data.Care.Signing;
using Telbezo.Common;
using Telbezo.Common.Interval;

namespace Telbezo.Data.Care.SSR
{
    public class SigningScheduleBuilder
    {
        /// <summary>
        /// Handed to every ScheduleForPlanTask that expands a plan task into dated schedules.
        /// </summary>
        private TimingContext timingContext;

        public SigningScheduleBuilder(TimingContext timingContext)
        {
            this.timingContext = timingContext;
        }
        
        /// <summary>
        /// Materializes the lazily generated schedules first, because the following steps need an
        /// indexable list they can modify. Owner resolution runs last so it also reaches tokens
        /// that were attached while postponements were linked.
        /// </summary>
        public List<SigningSchedule> GetSchedules(SigningSubject ss)
        {
            var retval = GetSigningSchedules(ss).ToList();

            SetTaskTokens(ss, retval);

            DecoratePostponed(ss, retval);

            SetTaskTokenOwner(ss, retval);

            return retval;
        }

        
        private void SetTaskTokenOwner(SigningSubject ss, List<SigningSchedule> schedules)
        {
            // Only tokens whose Owner is null or empty are touched, so owners that are already set
            // are kept.
            var entries = schedules.Where(x => x.TaskToken != null && string.IsNullOrEmpty(x.TaskToken.Owner)).Select(x => x.TaskToken);
            foreach (var entry in entries)
            {
                // The owner is the initial whose Id equals the token's OwnerId. With no match it
                // becomes an empty string, so the same token qualifies again on a later call.
                entry.Owner = ss.Initials.Where(x => x.Id == entry.OwnerId).Select(x => x.Initial).FirstOrDefault() ?? string.Empty;
            }
        }

        #region intern
        internal IEnumerable<SigningSchedule> GetSigningSchedules(SigningSubject signingSubject)
        {
            // Output order follows ReasonSort, then Sort. Within one task the order is the one
            // ScheduleForPlanTask yields.
            foreach (var j in signingSubject.PTasks.OrderBy(x => x.Definition.ReasonSort).ThenBy(x => x.Definition.Sort))
            {
                var scheds = new ScheduleForPlanTask(j, this.timingContext);

                // A task without its own From or To falls back to the subject's option range.
                var from = j.From ?? signingSubject.Options.From;
                var to = j.To ?? signingSubject.Options.To;

                // Clips the task period to the option range. Example: a task from 1 to 31 March
                // with options from 10 to 20 March is expanded only from 10 to 20 March.
                if (signingSubject.Options.From > from)
                {
                    from = signingSubject.Options.From;
                }

                if(signingSubject.Options.To < to)
                {
                    to = signingSubject.Options.To;
                }


                // Yielded lazily, so nothing is generated until the caller enumerates.
                foreach (var item in scheds.GetSchedules(from, to))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first binds each token in range to a schedule. The second tries
        /// to merge standalone token entries back into free generated entries of their plan task.
        /// </summary>
        internal void SetTaskTokens(SigningSubject signingSubject, List<SigningSchedule> schedules)
        {
            var entries = signingSubject.Tokens;
            // With no tokens the generated list is returned unchanged.
            if (entries != null && entries.Any())
            {
                // --> Einträge mit Token
                foreach (var tentry in entries.Where(token => token.Date >= signingSubject.Options.From && token.Date <= signingSubject.Options.To))
                {
                    // Only tokens dated inside the option range are applied, with both ends
                    // included.
                    SetTokenToSigningSchedule(signingSubject, schedules, tentry);
                }

                // --> Einträge ohne PlanTask
                foreach (var item in schedules.Where(x => x.PlanedTask == null && x.TaskToken != null && !x.TaskToken.Deleted).ToList())
                {
                    // The source query was snapshotted with ToList because entries are removed
                    // from the list while it is iterated. Deleted tokens stay as their own
                    // entries.
                    var token = item.TaskToken;

                    PTask? pt = GetPlanTaskForTaskToken(signingSubject, token);

                    if (pt != null)
                    {
                        // Wenn ein zusätzlicher Eintrag von einer PlanTask abgespaltet wurde soll nur diese Aufgabe als Schon austgeführt in den 
                        // PlanTask-Eintrag eingetragen werden für den der Zusatzeintrag abgespalten wurde.
                        // Alle anderen Zusatzaufgaben sollen im Planner und SigningGrid angezeigt werden
                        // Sollte ein Eintrag weder in einen bestehenden PlanEntry noch als Zusatzeintrag eingetragen werden
                        // wird ein Zusatzeintrag erstellt
                        if (pt.IntervalType != IntervalType.Additional)
                        {
                            // The token occupies the window from ScheduledFor to ScheduledFor plus
                            // its span. A missing span gives a zero-length window.
                            var from = token.ScheduledFor;
                            var to = from.Add(token.ScheduledSpan.ToTimeSpanEx() ?? TimeSpan.Zero);

                            // Picks the first token-free entry of the same plan task whose window
                            // overlaps the token's window. Touching ends count as overlap.
                            // Example: an entry at 08:00 with 30 minutes and a token at 08:30 with
                            // no span match, because 08:30 is not later than 08:30.
                            var entry = schedules.Where(x => x.PlanedTask != null && x.TaskToken == null && pt.Equals(x.PlanedTask)).Where(x => !(from > x.Date.Add(x.Span) || to < x.Date)).FirstOrDefault();

                            if (entry != null)
                            {
                                // The token moves into the matched entry and its standalone entry
                                // is dropped, so it appears once. Tokens whose task has
                                // IntervalType Additional keep their own entry.
                                schedules.Replace(entry, SigningSchedule.SetToken(entry, token));
                                schedules.Remove(item);
                            }
                        }
                    }
                }
            }
        }

        internal void SetTokenToSigningSchedule(SigningSubject signingSubject, List<SigningSchedule> schedules, TToken token)
        {
            // Any entry already holding an equal token is removed first, so applying the same
            // token twice does not duplicate it.
            RemoveTokenEntryFromSigningTree(signingSubject, schedules, token);

            SigningSchedule? signingSchedule = null;

            if (token.PTaskId != null)
            {
                PTask? pt = GetPlanTaskForTaskToken(signingSubject, token);

                // Deleted tokens always get their own entry, even when no plan task is found.
                if (token.Deleted)
                {
                    signingSchedule = SigningSchedule.Create(pt, token);
                    schedules.Add(signingSchedule);
                }
                else if (pt != null && (token.Cause == Cause.Planed || token.Cause == Cause.Postponed))
                {
                    // Planned and postponed tokens look for a token-free generated entry of the
                    // same plan task id that starts exactly at ScheduledFor. Among those, the one
                    // whose span length is closest wins.
                    signingSchedule = schedules.Where(x => x.PlanedTask != null && x.TaskToken == null)
                                               .Where(x => pt.Id == x.PlanedTask.Id)
                                               .Where(x => x.Date == token.ScheduledFor)
                                               .OrderBy(x => Math.Abs(x.Span.TotalMinutes - token.ScheduledSpan.Minutes))
                                               .FirstOrDefault();
                }
                else if (token.Cause == Cause.OnDemand)
                {
                    signingSchedule = SigningSchedule.Create(pt, token);
                    schedules.Add(signingSchedule);
                }
                else if (token.Cause == Cause.Additional)
                {
                    signingSchedule = SigningSchedule.Create(pt, token);
                    schedules.Add(signingSchedule);
                }

                // When nothing matched, or the cause fits no branch, the token gets an entry
                // without a plan task. The second pass of SetTaskTokens may merge it later.
                if (signingSchedule == null)
                {
                    signingSchedule = SigningSchedule.Create(null, token);
                    schedules.Add(signingSchedule);
                }
            }
            else
            {
                // Tokens without a PTaskId are shown as keyword entries.
                signingSchedule = SigningSchedule.ForKeyword(token);
                schedules.Add(signingSchedule);
            }

            // A matched generated entry does not carry the token yet. It is replaced at the same
            // index, so its position in the list is kept.
            if (signingSchedule != null && signingSchedule.TaskToken == null)
            {
                var index = schedules.IndexOf(signingSchedule);
                schedules.RemoveAt(index);
                schedules.Insert(index, SigningSchedule.SetToken(signingSchedule, token));
            }
        }

        private PTask? GetPlanTaskForTaskToken(SigningSubject signingSubject, TToken token)
        {
            // Tasks with the token's id are ranked first when the token date lies within their
            // From..To. A null bound makes the lifted comparison false, so that task ranks second.
            var retval = signingSubject.PTasks.Where(x => x.Id == token.PTaskId).OrderBy(x => token.Date >= x.From && token.Date <= x.To ? 0 : 1).FirstOrDefault();

            if (retval == null)
            {
                // die optionale Fallmanager-Auswahl erhöt jede PlantaskId um 1. Somit wird für ggf. Verschieben einer Zusatzaufgabe keine PlanTask mehr gefunden
                retval = signingSubject.PTasks.Where(x => PlanTasks.ToBaseID(x.Id) == PlanTasks.ToBaseID(token.PTaskId) && x.Definition.Keyword == token.Keyword).FirstOrDefault();

                // As a last resort the first task with the same keyword is taken in PTasks order.
                // The result can still be null.
                if (retval == null)
                {
                    //Wenn weiterhin keine PlantTask ermittelt wird, wird anhand des Keyword nächstmögliche Alternative gesucht.
                    retval = signingSubject.PTasks.Where(x => x.Definition.Keyword == token.Keyword).FirstOrDefault();
                }
            }

            return retval;
        }

        private void RemoveTokenEntryFromSigningTree(SigningSubject signingSubject, List<SigningSchedule> schedules, TToken token)
        {
            // Snapshotted with ToList because the list is modified inside the loop.
            foreach (var item in schedules.Where(x => x.TaskToken != null && x.TaskToken.Equals(token)).ToList())
            {
                var getIndex = schedules.IndexOf(item);
                schedules.RemoveAt(getIndex);

                if (item.PlanedTask != null)
                {
                    // A removed entry bound to a plan task is replaced by a fresh token-free entry
                    // over the task's From..To. It is appended at the end, not at the old index.
                    schedules.Add(SigningSchedule.Create(item.PlanedTask, item.PlanedTask.From, item.PlanedTask.To));
                }

            }
        }

        internal void DecoratePostponed(SigningSubject signingSubject, List<SigningSchedule> schedules)
        {
            // Because of the short-circuit, the slower lookup through plan tasks runs only when
            // linking to existing schedules leaves an entry unlinked. The warning is logged only
            // when both report a gap.
            if (!DecoratePostponedToWithExistingSchedule(schedules) && !DecoratePostponedToWithNewSchedules(signingSubject, schedules))
            {
                this.Log().Warn("DecoratePostponedTo nicht ausreichend");
            }

            // Runs after the forward links exist, because it replaces the link targets with copies
            // that carry their token.
            DecoratePostponedToTokens(signingSubject, schedules);

            if (!DecoratePostponedFromWithWithNewSchedule(signingSubject, schedules))
            {
                this.Log().Warn("DecoratePostponedFrom nicht ausreichend");
            }

        }


        //Fehler (Task) -> Zurückstellung (Task) -> Maßnahme (Task)
        private bool DecoratePostponedToWithNewSchedules(SigningSubject signingSubject, IEnumerable<SigningSchedule> schedules)
        {
            // Becomes false as soon as one postponed entry finds no postponed plan task. The
            // remaining entries are still processed.
            var retval = true;

            // Only entries that have a PostponedToDate but were not linked by the first pass.
            foreach (var postponed in schedules.Where(x => x.PostponedToDate != null && x.PostponedTo == null).ToArray())
            {
                // für die Zurückstellung den Task ermitteln, der schon als Ausführung vorhanden ist (aus den Tokens).

                //                                   +-> wird versucht im Token zu ermitteln 
                //                                   |
                //                              /----^-----\
                //Zurückstellung (Task) -> Fehler (Task) -> Maßnahme (Task) 
                //    (schon erstellt)         |--------------> Problem wird hier erzeugt

                //da nach dem Zuändern des PTasks die originalen übernommen werden müssen, muss hier im Postponed-Ptask der Orignielle vorhanden sein
                var postponedToPTask = signingSubject.PTasks.Where(x => x.IsPostponed && x.PostponedFromId == TToken.ToBaseId(postponed.TaskToken.Id)).Where(x => x.Definition.Keyword == postponed.TaskToken.Keyword).FirstOrDefault();

                // The target task must be a postponed task whose PostponedFromId equals the base
                // id of this entry's token and whose keyword matches.
                if (postponedToPTask == null)
                {
                    retval = false;
                    continue;
                }

                // Den letzten Eintrag des P-Task in der Token ermitteln. 
                // basierend auf diesem Token wird ein neuer SigningSchedule für die Zurückstellung angelegt.
                //Fehler (Task) @ (Token) -> Zurückstellung (Task) -> Maßnahme (Task) 
                var postponedToPTaskToken = signingSubject.Tokens.Where(x => x.PTaskId == postponedToPTask.Id).FirstOrDefault();

                // Uses the first token of that task if there is one. Otherwise a schedule starts
                // at PostponedFromDate with no end. The new schedule is not added to the list and
                // can only be reached through the link.
                SigningSchedule postponedToSigningSchedule = postponedToPTaskToken != null
                                       ? SigningSchedule.Create(postponedToPTask, postponedToPTaskToken)
                                       : SigningSchedule.Create(postponedToPTask, postponed.PostponedFromDate, null);

                postponed.PostponedTo = postponedToSigningSchedule;
                //Achtung! Die Verknüpfung muss zwischen den beiden Schedules getrennt in beide Richtung erfolgen.
                postponed.PostponedTo.PostponedFrom = postponed; //<-- diese ist für die go(n)g-Ansicht und Anzeige der Icons wichtig.
            }

            return retval;
        }

        //Fehler (Task) -> Zurückstellung (Task) -> Maßnahme (Task)
        //                                                     |--^----->hier wird ein neues erzeut. Anspr. ist nur eine Hilfestellung für den User, soll nicht teil der Kette sein.
        private bool DecoratePostponedFromWithWithNewSchedule(SigningSubject signingSubject, IEnumerable<SigningSchedule> schedules)
        {
            var retval = true;

            // Postponed entries that still lack a back-link to the entry they were postponed from.
            foreach (var postponedTo in schedules.Where(x => x.Cause == Cause.Postponed).Where(x => x.PostponedFrom == null).ToArray())
            {
                // The origin token is the one whose base id equals the plan task's PostponedFromId
                // and whose keyword matches.
                var token = signingSubject.Tokens
                       .Where(x => postponedTo.PlanedTask != null && postponedTo.PlanedTask.PostponedFromId == TToken.ToBaseId(x.Id))
                       .Where(x => postponedTo.Keyword == x.Keyword).FirstOrDefault();

                if (token != null)
                {
                    var ptask = signingSubject.PTasks.Where(x => x.Id == token.PTaskId).FirstOrDefault();
                    if (ptask != null)
                    {
                        // The origin schedule is built from that token's own plan task. It is
                        // linked both ways but is not added to the list.
                        var signingSchedule = SigningSchedule.Create(ptask, token);
                        postponedTo.PostponedFrom = signingSchedule;
                        signingSchedule.PostponedTo = postponedTo;
                    }
                }
            }

            // Always true, so the warning in DecoratePostponed is not reached through this method.
            return retval;
        }


        private bool DecoratePostponedToWithExistingSchedule(IEnumerable<SigningSchedule> schedules)
        {
            var retval = true;

            foreach (var postponed in schedules.Where(x => x.PostponedToDate != null && x.PostponedTo == null).Where(x => x.PostponedTo == null))
            {
                // Links to the first entry in the list whose plan task is postponed and whose
                // keyword matches the token's. No date or id is compared, so several entries with
                // one keyword share the same target, and its back-link ends up pointing at the
                // last of them.
                postponed.PostponedTo = schedules.Where(x => x.PlanedTask?.IsPostponed ?? false).Where(x => x.Keyword == postponed.TaskToken.Keyword).FirstOrDefault();
                if (postponed.PostponedTo != null)
                {
                    postponed.PostponedTo.PostponedFrom = postponed;
                }
                else
                {
                    // Reports an unlinked entry so DecoratePostponed falls back to creating
                    // schedules.
                    retval = false;
                }
            }

            return retval;
        }




        private void DecoratePostponedToTokens(SigningSubject ss, List<SigningSchedule> schedules)
        {
            foreach (var postponedTo in schedules.Where(x => x.PostponedTo != null && x.PostponedTo.TaskToken == null).ToList())
            {
                var to = postponedTo.PostponedTo;
                // The target's token is the first non-deleted token of the same plan task recorded
                // on the same calendar day.
                var token = ss.Tokens.Where(x => x.PTaskId == to.PlanedTask.Id && !x.Deleted && x.Date.Date == to.Date.Date).FirstOrDefault();
                if (token != null)
                {
                    var newEntry = SigningSchedule.SetToken(to, token);
                    schedules.Replace(to, newEntry);
                    // The forward link is moved to the new entry because the old target was
                    // swapped out of the list.
                    postponedTo.PostponedTo = newEntry;

                }
            }


        }

        #endregion
    }
}
