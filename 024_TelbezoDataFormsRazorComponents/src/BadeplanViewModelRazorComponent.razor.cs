/*
 * Declares an empty class in this namespace; it holds no members.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Forms.Questions;
using Telbezo.Data.Poco;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Data.Forms.RazorComponents;
public class _Imports
{
}
