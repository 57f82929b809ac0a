using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Adm;

namespace Telbezo.Data.Care.SSR
{
    public static class SigningSubjectExtensions
    {
        #region Обработка

        /// <summary>
        /// Удаляет из структуры не запрошенные данные
        /// </summary>
        /// <param name="master">Исходные данные</param>
        /// <param name="options">Запрошенные данные</param>
        /// <returns>Структура, содержащая запрошенные данные</returns>
        public static SigningSubject RemoveNotRequestedData(
            this SigningSubject master,
            SigningSubjectFillOptions options)
        {
            // Защитное программирование
            if (master == null)
            {
                return null;
            }

            // Клонируем, чтобы не производить модификацию над исходными данными master
            var shadow = master.Clone();

            // Удаляем не запрошенные данные
            if (!options.RNotes)
            {
                shadow.RNotes.Clear();
            }

            if (!options.Tokens)
            {
                shadow.Tokens.Clear();
            }

            if (!options.Absences)
            {
                shadow.Absences.Clear();
            }

            if (!options.PTasks)
            {
                shadow.PTasks.Clear();
            }

            // Возвращаем мутированную копию
            return shadow;
        }

        /// <summary>
        /// Обрезает структуру согласно диапазону дат
        /// </summary>
        /// <param name="master">Сырые данные</param>
        /// <param name="from">Дата начала диапазона</param>
        /// <param name="to">Дата окончания диапазона</param>
        /// <returns>Обрезанная структура</returns>
        public static SigningSubject Trim(this SigningSubject master, LocalDate from, LocalDate to)
        {
            return master.Trim(new DateRange(from, to));
        }


        /// <summary>
        /// Обрезает структуру согласно диапазону дат
        /// </summary>
        /// <param name="master">Сырые данные</param>
        /// <param name="range">Диапазон дат</param>
        /// <returns>Обрезанная структура</returns>
        public static SigningSubject Trim(this SigningSubject master, DateRange range)
        {
            // Защита от неверных данных
            if (!range.IsWithin(master.Options.From, master.Options.To, DateRange.IsWithinMode.Enclosed))
            {
                throw new ArgumentOutOfRangeException(nameof(range));
            }

            // Дополнительное защитное условие
            if (range.Date == master.Options.From && range.To == master.Options.To)
            {
                // When the range equals the set's own range, the same instance is returned rather
                // than a copy.
                return master;
            }

            // The range is widened to whole days, from the start of the first day to the end of
            // the last, so that items on the boundary days are caught by the filters below.
            range = new DateRange(range.From.Date, range.To.DayEndDate());

            // Отрезаем лишнее
            var result = new SigningSubject { Options = master.Options.Clone() };
            result.Initials.AddRange(master.Initials);

            // Устанавливаем диапазон дат результата
            result.Options.From = range.Date;
            result.Options.To = range.To;

            // Добавляем закрепленные заметки (будут обработаны отдельно!) без обрезания по дате
            var pinnedNotesId = master.Pinned;
            // Pinned ids are copied without any date check. Notes with these ids are kept below
            // even when they fall outside the range.
            result.Pinned.AddRange(pinnedNotesId);

            //отсутствия
            result.Absences.AddRange(master.Absences
                .Where(x => range.IsWithin(x.From, x.To, DateRange.IsWithinMode.Intersect)));

            // Заметки 
            result.RNotes.AddRange(
                master.RNotes.Where(x => pinnedNotesId.Contains(x.Id) || range.IsWithin(x.From, x.To, DateRange.IsWithinMode.Intersect)));

            // Токены
            result.Tokens.AddRange(master.Tokens.Where(x => range.IsWithin(x.Date)));
            // Postponed tokens dated outside the range are kept when their postponed-to date falls
            // inside it; the second Where skips tokens already added by the date check above, so
            // none is added twice.
            result.Tokens.AddRange(master.Tokens.Where(x => x.SignCode == SignCode.Postpone && range.IsWithin(PostponedToHelper.GetTaskTokensPostponedToDate(x))).Where(x => !range.IsWithin(x.Date)));

            // Записи о назначениях
            result.PTasks.AddRange(master.PTasks
                .Where(x => range.IsWithin(x.From, x.To, DateRange.IsWithinMode.Intersect)));
            // Postponed task records outside the range are kept when the date read from their
            // definition note falls inside it; records already taken by the intersect filter above
            // are excluded to avoid duplicates.
            result.PTasks.AddRange(master.PTasks.Where(x => x.IsPostponed && range.IsWithin(PostponedToHelper.GetDateFromNote(x.Definition.Note))).Where(x => !range.IsWithin(x.From, x.To, DateRange.IsWithinMode.Intersect)));

            return result;
        }


        /// <summary>
        /// Добавляет другую структуру сырых данных к обрабатываемой
        /// </summary>
        /// <param name="master">Структура, в которую добавляется другая</param>
        /// <param name="other">Добавляемая структура</param>
        /// <param name="merged">Объединённая структура</param>
        /// <returns>Признак успешного объединения</returns>
        public static bool TryMerge(this SigningSubject master, SigningSubject other, out SigningSubject merged)
        {
            // Защита от неправильных данных
            if (master.Options.SubjectId != other.Options.SubjectId)
            {
                throw new ArgumentException("SubjectId must be equal", nameof(master));
            }

            // Сортируем диапазоны
            if (master.Options.From > other.Options.From)
            {
                var temp = master;
                master = other;
                other = temp;
            }

            var masterRange = new DateRange(master.Options.From, master.Options.To);
            var otherRange = new DateRange(other.Options.From, other.Options.To);

            // Объединение структур, выборки данных по которым попадают в разные диапазоны дат
            if (masterRange.IsWithin(otherRange, DateRange.IsWithinMode.Enclosing)) // Берем левый диапазон целиком
            {
                merged = master;
                return true;
            }

            if (masterRange.IsWithin(otherRange, DateRange.IsWithinMode.Enclosed)) // Берем правый диапазон целиком
            {
                merged = other;
                return true;
            }

            if (masterRange.IsWithin(otherRange, DateRange.IsWithinMode.Intersect)) // Пересекаются
            {
                // Удаляем пересечения в обрезаемом диапазоне
                if (other.Options.From != master.Options.To.Inc())
                {
                    // Overlap is removed from the later set by trimming it to start the day after
                    // the earlier set ends. Trim throws unless that new range lies within the
                    // later set's own range. When the later set already starts on that day, no
                    // trim is needed.
                    other = other.Trim(master.Options.To.Inc(), other.Options.To);
                }

                // Производим объединение диапазонов
                merged = new SigningSubject { Options = master.Options.Clone() };
                // The merged range runs from the earlier set's start to the later set's end,
                // because the trimmed later set begins right after master ends.
                merged.Options.To = other.Options.To;

                merged.Absences.AddRange(master.Absences.Union(other.Absences).Distinct());
                merged.Tokens.AddRange(master.Tokens.Union(other.Tokens).Distinct());
                merged.RNotes.AddRange(master.RNotes.Union(other.RNotes).Distinct());
                merged.Initials.AddRange(master.Initials.Union(other.Initials).Distinct());
                merged.Pinned.AddRange(master.Pinned.Union(other.Pinned).Distinct());

                // записи о назначения обработаем отдельно
                var items = MergePTasks(master.PTasks, other.PTasks);
                merged.PTasks.AddRange(items);

                return true;
            }
            // иначе - диапазоны объединить нельзя. Возвращаем неуспех операции

            merged = null;
            return false;
        }


        /// <summary>
        /// Объединяет список структур сырых данных.
        /// Все структуры должны относиться к одному и тому же субъекту
        /// </summary>
        /// <param name="list">Список структур сырых данных</param>
        /// <returns>Объединённая структура или null, если объединение структур из общего диапазона невозможно</returns>
        public static SigningSubject Merge(this IEnumerable<SigningSubject> list)
        {
            // The first set is cloned so that the caller's object is not returned or changed when
            // the list has a single element. An empty list gives null, and so does any pair whose
            // ranges cannot be merged.
            var res = list.FirstOrDefault()?.Clone();

            if (res == null)
            {
                return null;
            }

            foreach (var other in list.Skip(1))
            {
                if (res.TryMerge(other, out var merged))
                {
                    res = merged;
                    continue;
                }

                return null;
            }

            return res;
        }


        /// <summary>
        /// Объединить все записи о выполнении с одним Id
        /// </summary>
        public static IEnumerable<PTask> MergePTasks(IEnumerable<PTask> pTasks1, IEnumerable<PTask> pTasks2)
        {
            // Records are ordered by Id then From before grouping, because MergeSortedPTasks only
            // joins neighbours and assumes ascending start dates within each Id.
            var res = pTasks1
                .Union(pTasks2)
                .Distinct()
                .OrderBy(x => x.Id)
                .ThenBy(x => x.From) 
                .GroupBy(x => x.Id)
                .SelectMany((Func<IGrouping<Uid, PTask>, IEnumerable<PTask>>) ((drc) =>
                {
                    return MergeSortedPTasks(drc);
                }));


            return res;
        }

        private static IEnumerable<PTask> MergeSortedPTasks(IEnumerable<PTask> ptasks)
        {
            if (ptasks == null)
            {
                yield break;
            }

            PTask item = null;
            foreach (var ptask in ptasks)
            {
                // A new run starts when the next record begins more than one day after the current
                // one ends, or when its definition differs. Records ending on the 5th and starting
                // on the 6th join, one starting on the 7th does not.
                if (item != null)
                    if (ptask.From.Dec() > item.To ||
                        item.Definition != null && !item.Definition.Equals(ptask.Definition))
                    {
                        yield return item;
                        item = ptask;
                        continue;
                    }

                if (item != null)
                {
                    var startDate = item.From;
                    // The later record is cloned and given the run's start date, so the joined
                    // record keeps the later record's end and fields. The input object is never
                    // modified here.
                    item = ptask.Clone();
                    item.From = startDate;
                }
                else
                {
                    item = ptask;
                }
            }

            if (item != null)
            {
                yield return item;
            }
        }

        #endregion

        #region Отсортировать

        /// <summary>
        /// отсортировать все списки 
        /// </summary>
        public static SigningSubject Sort(this SigningSubject ss)
        {
            // Pinned ids are not copied into the sorted result.
            var newss = new SigningSubject { Options = ss.Options.Clone() };

            newss.Absences.AddRange(ss.Absences.OrderBy(x=>x.From).ThenBy(x=> x.To).ThenBy(x=> x.Keyword));
            newss.Initials.AddRange(ss.Initials.OrderBy(x=>x.Id));
            // Every task record must have a non-null Definition, since its Keyword is read for
            // ordering.
            newss.PTasks.AddRange(ss.PTasks.OrderBy(x=>x.From).ThenBy(x=> x.To).ThenBy(x=> x.Definition.Keyword));
            newss.RNotes.AddRange(ss.RNotes.OrderBy(x=>x.From).ThenBy(x=> x.To).ThenBy(x=> x.Keyword));
            newss.Tokens.AddRange(ss.Tokens.OrderBy(x=>x.Date).ThenBy(x=> x.Keyword));

            return newss;
        }

        #endregion
    }
}
