/*
 * Names kinds of user identification key; the default value 0 matches no member.
 */
namespace Telbezo.Identity.Model;

public enum UserIdentificationKeyType
{
	BpkMotile = 1
}
