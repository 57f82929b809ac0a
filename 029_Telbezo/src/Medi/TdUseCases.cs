/*
 * Numbers use cases with fixed codes; None is zero, the enum's default.
 */
namespace Telbezo.Medi;

public enum TdUseCases
{
	None      = 0,
	Blister   = 101,
	Asp       = 102,
	Bestellen = 103,
	Vormerken = 104
}
