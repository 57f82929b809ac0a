/*
 * Defines short string codes for data entries and a lookup table that maps each listed code to a
 * readable name, built once when the class is first used.
 */
using System;
using System.Collections.Generic;

namespace Telbezo.Data.DataObject.Withs
{
    public static class DataEntryCodes
    {
        /// <summary>
        /// These fields are public and not readonly, so reassigning one later changes the code it
        /// exposes but not the key already stored in Codes.
        /// </summary>
        public static string Sex = "sex";
        public static string Lp = "lp";
        public static string MKKP = "mk";
        public static string VALMETRA = "ag";
        public static string PDS = "pd";
        public static string Span = "sp";

        public static string Vmgr_MitgliedsNr = "vmgr_mnr";
        public static string BirthDate = "21112-8";
        public static string Ssn = "ssn";
        public static string PalliativCare = "pc";
        public static string OncologicalCare = "oc";
        public static string Km = "km";
        public static string Km2 = "km2";
        // Abfragecodes
        public static string BloodPressure = "Bp";
        /// <summary>
        /// The dictionary uses the default case-sensitive comparer, so "Bg" and "bg" are different
        /// keys.
        /// </summary>
        public static string BloodGlucose = "Bg";
        public static string HeartRate = "Hr";

        // Klinische Vitalwerte
        public static string BodyTemperature = "T";         // Körpertemperatur (Celsius)
        public static string RespiratoryRate = "R";         // Atemfrequenz (Atemzüge/Minute)
        public static string OxygenSaturation = "O";        // Sauerstoffsättigung (% SpO2 )
        public static string VWeight = "W";                   // Körpergewicht (kg)

        /// <summary>
        /// Must stay below the code fields, because static initializers run in source order and a
        /// field not yet set would give a null key, which throws. Two fields with equal values
        /// would also throw as a duplicate key.
        /// </summary>
        public static Dictionary<string, string> Codes = new Dictionary<string, string>
        {
            {Sex, "Sex" },
            {Lp, "Lp" },
            {MKKP, "MKKP" },
            {VALMETRA, "VALMETRA" },
            {Span, "Span" },
            {Vmgr_MitgliedsNr , "Vmgr_MitgliedsNr" },
            {BirthDate , "BirthDate" },
            {Ssn , "Ssn" },
            {PalliativCare, "PalliativCare" },
            {OncologicalCare, "OncologicalCare" },
            {Km, "Km" },
            {Km2, "Km2" },
            {BloodPressure, "BloodPressure" },
            {BloodGlucose, "BloodGlucose" },
            {HeartRate, "HeartRate" },
            // Klinische Vitalwerte
            {BodyTemperature, "BodyTemperature" },
            {RespiratoryRate, "RespiratoryRate" },
            {OxygenSaturation, "OxygenSaturation" },
            {VWeight, "VWeight" }

        };

    }
}
