using System;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms.Psychochecks;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Forms.Wpf.Psychochecks;

/// <summary>
/// Adds a new Psychocheck form (the psychocheck) to an empty forms collection, seeded from an earlier report
/// where one exists.
/// </summary>
public class PsychocheckCollectionVisitor(ICmdQryEngine engine, IDialogManager dialogManager, IAuthenticationContext authenticationContext)
    : FormCollectionVisitor<Psychocheck>(engine, dialogManager, authenticationContext)
{
    public override DateTime? FormReferenceDateFromLowerLimit => null;
    public override int FormType => Psychocheck.FormType;
    public override string Name => Psychocheck.Name;
}
