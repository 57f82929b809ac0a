/*
 * A flags enum: read, update and delete are separate bits, and all combines them.
 */
using System;

namespace Telbezo.Data.Care.Signing;

[Flags]
public enum PermissionTaskToken : long
{
    none = 0,
    read = 0x1,
    update = 0x2,
    delete = 0x4,
    all = update | delete | read
}
