/*
 * Specialises the generic form-collection visitor for form type NNN: it passes its services to the
 * base, takes the form type and name from NNN, and returns null as the reference-date lower limit.
 */
using System;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms.Anamneses;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Common.Session;

namespace Telbezo.Module.Forms.Wpf.Anamneses;

public class NNNCollectionVisitor : FormCollectionVisitor<NNN>
{
  public NNNCollectionVisitor(
      ICmdQryEngine engine, 
      IDialogManager dialogManager,
      IAuthenticationContext authenticationContext)
    : base(engine, dialogManager, authenticationContext)
  {
  }

  public override DateTime? FormReferenceDateFromLowerLimit => null;
  public override int FormType => NNN.FormType;
  public override string Name => NNN.Name;
}
