/*
 * String constants whose values equal their own names, via nameof.
 */
namespace Telbezo.Data.Forms;

public static class FormLabels
{
    public const string Wunde = nameof(Wunde);

    public const string HPC = nameof(HPC);
}
