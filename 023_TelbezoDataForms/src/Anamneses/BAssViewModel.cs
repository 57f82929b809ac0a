/*
 * Exposes a BAss form's per-region scores, their totals and a severity level, and renders them as
 * a spider chart. Totals sum the region scores, and the level and its range text come from
 * BAssFallschwere. RenderChart draws the last history entry in grey, then the current scores in
 * blue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Forms.Charts;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses
{
    public class BAssViewModel : QuestionFormViewModelBase<BAss>
    {
        private const string CurrentColor = "#2563eb";
        private const string PreviousColor = "#9ca3af";

        /// <summary>
        /// With no Data the list is empty, so TotalScore and TotalMax are 0.
        /// </summary>
        public IReadOnlyList<RegionScore> RegionScores => Data == null ? Array.Empty<RegionScore>() : Data.GetRegionScores();

        public int TotalScore => RegionScores.Sum(x => x.Score);

        public int TotalMax => RegionScores.Sum(x => x.Max);

        public int FallschwereLevel => BAssFallschwere.LevelFor(TotalScore);

        public string FallschwereRangeText => BAssFallschwere.RangeText(FallschwereLevel);

        public string RenderChart(SpiderChartOptions options)
        {
            var currentScores = RegionScores;
            var seriesList = new List<SpiderSeries>();

            // Only the most recent ScoreHistory entry is drawn; with null Data or no history, just
            // the current series appears.
            var history = Data?.ScoreHistory.LastOrDefault();
            if (history != null)
                seriesList.Add(SpiderSeries.FromScores(PreviousLabel(history.Date), PreviousColor,
                    history.ToRegionScores(BAssQuestions.QuestionSet)));

            seriesList.Add(SpiderSeries.FromScores("Aktuell", CurrentColor, currentScores));

            var labels = new List<string>();
            labels.AddRange(currentScores.Select(AxisLabel));

            return SpiderChart.Render(labels, seriesList, options);
        }

        private static string AxisLabel(RegionScore score)
        {
            // A region "A" with Max 12 gives "A (0–12)"; with Max 0 only the name is shown.
            return score.Max > 0 ? $"{score.Region} (0–{score.Max})" : score.Region;
        }

        private static string PreviousLabel(LocalDate date)
        {
            // A DateValue of 0 counts as no date, so the label is plain "Vorher".
            return date != null && date.DateValue != 0
                ? "Vorher (" + date.ToString("dd.MM.yyyy") + ")"
                : "Vorher";
        }
    }
}
