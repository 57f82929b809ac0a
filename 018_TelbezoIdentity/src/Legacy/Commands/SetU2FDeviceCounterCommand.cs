/*
 * Immutable record carrying a device id, its new counter and a DateTime.
 */
using System;

namespace Telbezo.Identity.Legacy.Commands;

public record SetU2FDeviceCounterCommand(string DeviceId, uint Counter, DateTime Date);
