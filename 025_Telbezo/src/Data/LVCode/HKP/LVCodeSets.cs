/*
 * Named groups of HKP codes; IgnoreForContributionsLvs joins the MedLvs and ConsultationLvs codes,
 * MedLvs first.
 */
using System.Linq;

namespace Telbezo.Data.LVCode.HKP
{
    public class LVCodeSets
    {
        public static readonly string[] HausbesuchLvs = new[] { "02", "03" };
        public static readonly string[] MedLvs = new[] { "06", "07", "08", "09", "10" };
        public static readonly string[] ConsultationLvs = new[] { "31", "32", "33", "34" };
        public static readonly string[] IgnoreForContributionsLvs = MedLvs.Union(ConsultationLvs).ToArray();

    }
}
