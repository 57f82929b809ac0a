/*
 * Record pairing a message container with a group and a flag that defaults to false.
 */
using System.ComponentModel;
namespace Telbezo.Infrastructure.Care.Documentation;
public record DocumentationEntry( DocumentationMessageContainer Container,
                                         string Group, bool PresentToUser = false )
{
}
