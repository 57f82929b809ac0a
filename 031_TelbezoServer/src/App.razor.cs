/*
 * Holds one settable list of GUIDs, starting empty, which callers add to and read.
 */
using System;
using System.Collections.Generic;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Server
{
    public class RegisterDeviceRedirectedRegistry
    {
        public List<Guid> AlreadyRedirected { get; set; } = [];
    }
}
