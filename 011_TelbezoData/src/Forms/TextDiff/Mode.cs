/*
 * Names three text diff modes: character, whitespace and entity.
 */
namespace Telbezo.Data.Forms.TextDiff;

public enum Mode
{
    Character = 0,
    Whitespace = 1,
    Entity = 2,
}
