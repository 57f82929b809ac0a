using System;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms.Palliativ;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Forms.Wpf.Palliativ;

/// <summary>
/// Adds a new PalliativData form (the palliative state) to an empty forms collection, seeded from an earlier report
/// where one exists.
/// </summary>
public class PalliativDataCollectionVisitor(ICmdQryEngine engine, IDialogManager dialogManager, IAuthenticationContext authenticationContext)
    : FormCollectionVisitor<PalliativData>(engine, dialogManager, authenticationContext)
{
    public override DateTime? FormReferenceDateFromLowerLimit => null;
    public override int FormType => PalliativData.FormType;
    public override string Name => PalliativData.Name;
}

/// <summary>
/// Adds a new PaediatricPalliativData form (the paediatric palliative state) to an empty forms collection, seeded from an earlier report
/// where one exists.
/// </summary>
public class PaediatricPalliativDataCollectionVisitor(ICmdQryEngine engine, IDialogManager dialogManager, IAuthenticationContext authenticationContext)
    : FormCollectionVisitor<PaediatricPalliativData>(engine, dialogManager, authenticationContext)
{
    public override DateTime? FormReferenceDateFromLowerLimit => null;
    public override int FormType => PaediatricPalliativData.FormType;
    public override string Name => PaediatricPalliativData.Name;
}
