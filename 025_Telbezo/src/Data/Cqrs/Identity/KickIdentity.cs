using System.Diagnostics;
using Telbezo.Common;

namespace Telbezo.Data.Cqrs.Identity;

public sealed partial class KickIdentity : ICmd { }
