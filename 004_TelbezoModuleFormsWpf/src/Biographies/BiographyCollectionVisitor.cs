using System;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms.Biographies;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Forms.Wpf.Biographies;

/// <summary>
/// Adds a new Biography form (the biography) to an empty forms collection, seeded from an earlier report
/// where one exists.
/// </summary>
public class BiographyCollectionVisitor(ICmdQryEngine engine, IDialogManager dialogManager, IAuthenticationContext authenticationContext)
    : FormCollectionVisitor<Biography>(engine, dialogManager, authenticationContext)
{
    public override DateTime? FormReferenceDateFromLowerLimit => null;
    public override int FormType => Biography.FormType;
    public override string Name => Biography.Name;
}
