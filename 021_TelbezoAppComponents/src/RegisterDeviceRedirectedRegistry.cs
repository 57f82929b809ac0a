/*
 * Holds a mutable list of Guids recorded as already redirected.
 */
using System;
using System.Collections.Generic;

namespace Telbezo.AppComponents
{
    public class RegisterDeviceRedirectedRegistry
    {
        public List<Guid> AlreadyRedirected { get; set; } = new List<Guid>();
    }
}
