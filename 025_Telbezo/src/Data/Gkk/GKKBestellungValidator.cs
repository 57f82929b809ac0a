using FluentValidation;

namespace Telbezo.Data.Gkk;

/// <summary>
/// Checks an order before it is sent to the ÖGK: a valid insurance number, a diagnosis, a reason,
/// the accident date of an accident, and at least one article, each with a quantity and, once the
/// catalogue is loaded (ValidNumbers not empty), a number of the catalogue.
/// </summary>
public class GKKBestellungValidator : AbstractValidator<GKKBestellung>
{
    public GKKBestellungValidator(IEnumerable<string>? validNumbers)
    {
        ValidNumbers = new HashSet<string>(validNumbers ?? []);

        RuleFor(x => x.VNummer).Must(Common.VNummerHelper.IsValid).WithMessage("Die Versicherungsnummer ist ungültig.");
        RuleFor(x => x.Diagnose).NotEmpty().WithMessage("Es ist keine Diagnose angegeben.");
        RuleFor(x => x.Begruendung).NotEmpty().WithMessage("Es ist keine Begründung angegeben.");
        RuleFor(x => x).Must(x => !x.Unfall || x.UnfallVom != null).WithMessage("Das Datum des Unfalls fehlt.");
        RuleFor(x => x.Artikel).NotEmpty().WithMessage("Es ist kein Artikel bestellt.");
        RuleForEach(x => x.Artikel).ChildRules(a =>
        {
            a.RuleFor(x => x.Menge).GreaterThan(0).WithMessage(x => $"Artikel {x.Nr}: die Menge fehlt.");
            a.RuleFor(x => x.Nr).Must(nr => ValidNumbers.Count == 0 || ValidNumbers.Contains(nr))
                .WithMessage(x => $"Artikel {x.Nr} ist nicht in der Artikelliste der ÖGK.");
        });
    }

    /// <summary>
    /// The article numbers of the ÖGK catalogue; empty until the catalogue is loaded.
    /// </summary>
    public ICollection<string> ValidNumbers { get; }
}
