/*
 * Exposes checkbox-style boolean views over three string options of the wheelchair form, plus a
 * one-line text summary of the whole form. Each pair of booleans (left/right, 5cm/10cm) reads and
 * writes one shared string, so at most one flag of a pair can be true. AsText reads the
 * measurements and options and joins the ones that are set into a readable line.
 */
using System.Collections.Generic;
using PropertyChanged;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Telbezo.Data.Gkk
{
    [AddINotifyPropertyChangedInterface]
    public sealed partial class RollstuhlFormular
    {
        /// <summary>
        /// True only while Bremshebelverlaengerung holds exactly "links". Setting true overwrites
        /// any "rechts", which turns the right-hand flag off.
        /// </summary>
        public bool BremshebelverlaengerungLinks
        {
            get => Bremshebelverlaengerung == "links";
            set
            {
                // Skips the write when nothing changes. For example, with the value "rechts",
                // setting this flag to false returns here and leaves "rechts" in place.
                if (BremshebelverlaengerungLinks == value)
                    return;
                // Turning the flag off clears the shared string to empty rather than switching it
                // to the other side.
                if (value)
                    Bremshebelverlaengerung = "links";
                else if (BremshebelverlaengerungLinks)
                    Bremshebelverlaengerung = string.Empty;
            }
        }

        /// <summary>
        /// Mirror of the left flag on the same string, so setting one side replaces the other.
        /// </summary>
        public bool BremshebelverlaengerungRechts
        {
            get => Bremshebelverlaengerung == "rechts";
            set
            {
                if (BremshebelverlaengerungRechts == value)
                    return;
                if (value)
                    Bremshebelverlaengerung = "rechts";
                else if (BremshebelverlaengerungRechts)
                    Bremshebelverlaengerung = string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as the brake-lever pair, applied to Stockhalterung.
        /// </summary>
        public bool StockhalterungLinks
        {
            get => Stockhalterung == "links";
            set
            {
                if (StockhalterungLinks == value)
                    return;
                if (value)
                    Stockhalterung = "links";
                else if (StockhalterungLinks)
                    Stockhalterung = string.Empty;
            }
        }

        public bool StockhalterungRechts
        {
            get => Stockhalterung == "rechts";
            set
            {
                if (StockhalterungRechts == value)
                    return;
                if (value)
                    Stockhalterung = "rechts";
                else if (StockhalterungRechts)
                    Stockhalterung = string.Empty;
            }
        }

        /// <summary>
        /// Same pattern on Sitzkissen, where the two flags stand for the two cushion heights.
        /// </summary>
        public bool Sitzkissen5cm
        {
            get => Sitzkissen == "5cm";
            set
            {
                if (Sitzkissen5cm == value)
                    return;
                if (value)
                    Sitzkissen = "5cm";
                else if (Sitzkissen5cm)
                    Sitzkissen = string.Empty;
            }
        }

        public bool Sitzkissen10cm
        {
            get => Sitzkissen == "10cm";
            set
            {
                if (Sitzkissen10cm == value)
                    return;
                if (value)
                    Sitzkissen = "10cm";
                else if (Sitzkissen10cm)
                    Sitzkissen = string.Empty;
            }
        }

        public string AsText
        {
            get
            {
                var parts = new List<string>();
                // Measurements of zero or below are left out of the summary.
                if (Koerpergroesse > 0)
                    parts.Add($"Körpergröße: {Koerpergroesse}cm");
                if (Gewicht > 0)
                    parts.Add($"Gewicht: {Gewicht}kg");
                if (Sitzhoehe > 0)
                    parts.Add($"Sitzhöhe: {Sitzhoehe}cm");
                if (Unterschenkellaenge > 0)
                    parts.Add($"US-Länge: {Unterschenkellaenge}cm");
                if (SegufixLeibgurt)
                    parts.Add("mit Segufix-Leibgurt");
                if (!string.IsNullOrEmpty(Bremshebelverlaengerung))
                    parts.Add($"mit Bremshebelverlängerung {Bremshebelverlaengerung}");
                if (!string.IsNullOrEmpty(Stockhalterung))
                    parts.Add($"mit Stockhalterung {Stockhalterung}");
                if (!string.IsNullOrEmpty(Sitzkissen))
                    parts.Add($"mit Sitzkissen {Sitzkissen}");
                if (Kippschutz)
                    parts.Add("mit Kippschutz");
                if (Therapietisch)
                    parts.Add("mit Therapietisch");

                // Example: Koerpergroesse 180 and Kippschutz give "Körpergröße: 180cm, mit
                // Kippschutz". With no parts, the join yields an empty string.
                var text = new StringBuilder(string.Join(", ", parts));

                // The contact goes on its own line after the list. If no parts were added, the
                // text starts with the newline.
                if (!string.IsNullOrEmpty(Ansprechpartner))
                    text.Append($"{System.Environment.NewLine}{Ansprechpartner}");

                return text.ToString();
            }
        }
    }
}
