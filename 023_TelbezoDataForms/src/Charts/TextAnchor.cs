/*
 * Names the three points a chart text can be anchored at.
 */
namespace Telbezo.Data.Forms.Charts
{
public enum TextAnchor
{
Start,
Middle,
End
}
}
