/*
 * Documentation message initializer that writes the current local time into the _T field of
 * SigningMessageSetDone messages when that field is present but still empty. Every other message
 * type passes through unchanged.
 */
using Telbezo.Common.Session;
using Telbezo.Data.Care.Signing;
using Telbezo.Infrastructure.Care.Documentation;
using Microsoft.FluentUI.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Telbezo.Server.Components.Signing
{
    public class TimeMessageInitializer : IDocumentationMessageInitializer
    {
        public Task Initialize(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> providers)
        {
            if (m is SigningMessageSetDone message)
            {
                // A missing _T key stays missing and a value already filled in is kept, so only an
                // empty placeholder gets the time.
                if (message.DataCollection.ContainsKey("_T") && string.IsNullOrEmpty(message.DataCollection["_T"]))
                {
                    // The escaped colon is a literal, so a message set at 14:05 local time stores
                    // 14:05 whatever time separator the culture uses.
                    message.DataCollection["_T"] = DateTime.Now.ToString(@"HH\:mm");
                }
            }
            return Task.CompletedTask;
        }
    }
}
