// ReSharper disable EnumUnderlyingTypeIsInt
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.MDEditor;
/// <summary>
/// Areas of a markdown document that the editor tells apart.
/// </summary>
public enum MDPosition
{
  None = 0,
  Start = 1,
  Help = 2,
  Header = 3,
  Body = 4,
  // The same areas under the names the plan editor uses.
  Empty = None,
  Beginning = Start,
  Heading = Header,
  Text = Body
}
