/*
 * Stores a blood pressure reading as one string of the form "systolic-diastolic" through the base
 * component's GetValue and SetValue. The Systolic and Diastolic properties parse that string on
 * each read, and each input handler rebuilds it with the other half kept. For example, with
 * "120-80", entering systolic 130 stores "130-80", and clearing diastolic stores "130-".
 */
namespace Telbezo.Server.Components.DataCollectors;

public partial class DCBloodPressureComponent : DCBaseComponent
{
    protected int? Diastolic
    {
        get
        {
            (_, int? diastolic) = GetValues();
            return diastolic;
        }
    }

    protected int? Systolic
    {
        get
        {
            (int? systolic, _) = GetValues();
            return systolic;
        }
    }

    protected void OnInputSystolic(int? value)
    {
        static string format(int? v)
        {
            if (!v.HasValue)
            {
                return String.Empty;
            }
            return v.Value.ToString();
        }

        (int? sys, int? dia) = GetValues();
        // An empty systolic still keeps the dash, so the diastolic half can be parsed again later.
        SetValue(format(value) + "-" + format(dia));

    }

    protected void OnInputDiastolic(int? value)
    {
        static string format(int? v)
        {
            if (!v.HasValue)
            {
                return String.Empty;
            }
            return v.Value.ToString();
        }

        (int? sys, int? dia) = GetValues();
        SetValue(format(sys) + "-" + format(value));
    }


    private (int?, int?) GetValues()
    {
        var value = GetValue();
        // A value without a dash yields no numbers at all. Only the first two parts are read, and
        // a part that does not parse becomes null.
        if (string.IsNullOrEmpty(value) == false && value.IndexOf('-') >= 0)
        {
            var ss = value.Split('-');
            return (int.TryParse(ss[0], out var result1) ? result1 : default(int?),
                    int.TryParse(ss[1], out var result2) ? result2 : default(int?));
        }
        return (null, null);
    }
}
