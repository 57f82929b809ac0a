using System.Diagnostics;
using Telbezo.Common;

namespace Telbezo.Data.Cqrs.Identity;

public sealed partial class KickIdentity : ICmd { }

/// <summary>
/// Answered with whether the password is the signed-in user's.
/// </summary>
public sealed partial class CheckPasswordQuery : IQuery<bool> { }
