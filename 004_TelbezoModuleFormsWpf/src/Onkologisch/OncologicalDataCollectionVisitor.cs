using System;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms.Onkologisch;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Forms.Wpf.Onkologisch;

/// <summary>
/// Adds a new OncologicalData form (the oncological state) to an empty forms collection, seeded from an earlier report
/// where one exists.
/// </summary>
public class OncologicalDataCollectionVisitor(ICmdQryEngine engine, IDialogManager dialogManager, IAuthenticationContext authenticationContext)
    : FormCollectionVisitor<OncologicalData>(engine, dialogManager, authenticationContext)
{
    public override DateTime? FormReferenceDateFromLowerLimit => null;
    public override int FormType => OncologicalData.FormType;
    public override string Name => OncologicalData.Name;
}
