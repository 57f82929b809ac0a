using System;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms.Ratings;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Forms.Wpf.Ratings;

/// <summary>
/// Adds a new Braden form (the Braden rating) to an empty forms collection, seeded from an earlier report
/// where one exists.
/// </summary>
public class BradenCollectionVisitor(ICmdQryEngine engine, IDialogManager dialogManager, IAuthenticationContext authenticationContext)
    : FormCollectionVisitor<Braden>(engine, dialogManager, authenticationContext)
{
    public override DateTime? FormReferenceDateFromLowerLimit => null;
    public override int FormType => Braden.FormType;
    public override string Name => Braden.Name;
}
