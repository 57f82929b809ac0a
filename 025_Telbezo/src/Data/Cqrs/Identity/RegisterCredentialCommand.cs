using System.Diagnostics;
using Telbezo.Common;

namespace Telbezo.Data.Cqrs.Identity;

[DebuggerDisplay("{ToString(),nq}")]
public sealed partial class RegisterCredentialCommand : ICmd { }
