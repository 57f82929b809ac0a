/*
 * Maps single-digit MKKP codes plus a place of action between a code string and an
 * IMKKPLeistungsvereinbarungen object holding one flag per digit. ApplyCode takes the tokens and
 * place from an LVCodeAnalyser's Parse, sets every flag and runs ApplyRules. GetCode runs the
 * rules again, reads the flags by reflection and passes them with the place to ToCode2. CleanCode
 * chains both steps on a fresh Instance.
 */
using System.Linq;

namespace Telbezo.Data.LVCode.MKKP
{
    public class MKKPLogic
    {
        public static readonly string[] Codes = new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        /// <summary>
        /// Flag 8 wins over flag 9, and a flag 9 that is still set with no place forces OtherPlace.
        /// The order matters: clearing 9 first keeps the place from being filled in.
        /// </summary>
        public void ApplyRules(IMKKPLeistungsvereinbarungen instance)
        {
            if (instance.M8 && instance.M9)
            {
                instance.M9 = false;
            }

            if (instance.M9 && instance.PlaceOfAction == PlaceOfAction.None)
            {
                instance.PlaceOfAction = PlaceOfAction.OtherPlace;
            }
        }

        public void ApplyCode(IMKKPLeistungsvereinbarungen instance, string code)
        {
            var analyzer = new LVCodeAnalyser();
            var (tokens, place) = analyzer.Parse(code);

            instance.M1 = tokens.Contains("1");
            instance.M2 = tokens.Contains("2");
            instance.M3 = tokens.Contains("3");
            instance.M4 = tokens.Contains("4");
            instance.M5 = tokens.Contains("5");
            instance.M6 = tokens.Contains("6");
            instance.M7 = tokens.Contains("7");
            instance.M8 = tokens.Contains("8");
            instance.M9 = tokens.Contains("9");
            instance.PlaceOfAction = place;

            ApplyRules(instance);
        }

        public string CleanCode(string code)
        {
            var instance = new Instance();
            ApplyCode(instance, code);

            return GetCode(instance);
        }

        /// <summary>
        /// Also changes the caller's instance through ApplyRules. "M" plus each entry of Codes must
        /// name a public bool instance property on the runtime type.
        /// </summary>
        public string GetCode(IMKKPLeistungsvereinbarungen instance)
        {
            ApplyRules(instance);

            var codes = new System.Collections.Generic.List<string>();

            foreach (var code in Codes)
            {
                var property = instance.GetType()
                    .GetProperty("M" + code, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                if ((bool)property.GetValue(instance))
                {
                    codes.Add(code);
                }
            }

            var writer = new LVCodeAnalyser();
            return writer.ToCode2(codes, instance.PlaceOfAction);
        }

        public class Instance : IMKKPLeistungsvereinbarungen
        {
            public bool M1 { get; set; }
            public bool M2 { get; set; }
            public bool M3 { get; set; }
            public bool M4 { get; set; }
            public bool M5 { get; set; }
            public bool M6 { get; set; }
            public bool M7 { get; set; }
            public bool M8 { get; set; }
            public bool M9 { get; set; }
            public PlaceOfAction PlaceOfAction { get; set; }
        }
    }
}
