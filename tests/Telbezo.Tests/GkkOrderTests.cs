/*
 * Builds one order with a line for 2 pieces and a line for 0, then checks what Clean removes. It
 * also checks that the not-transmitted flag and deletability follow UebertragenAm. Last, it checks
 * the validator against an article list, the insurance number and the accident date.
 */
using Telbezo.Data;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Gkk;

namespace Telbezo.Tests;

/// <summary>
/// An ÖGK order: cleaning, the not-transmitted flag, deletion, and the check before sending.
/// </summary>
public class GkkOrderTests
{
    static GKKBestellung Order() => new()
    {
        VNummer = "1237 010180", Diagnose = "01", Begruendung = "11",
        Artikel = { new GKKBestellungEntry { Nr = "4711", Menge = 2 }, new GKKBestellungEntry { Nr = "4712", Menge = 0 } },
    };

    [Fact]
    public void CleanDropsEmptyLinesAndTheFlagShowsTheOrderIsNotSent()
    {
        var order = Order();
        ((IWithClean)order).Clean();

        Assert.Equal(["4711"], order.Artikel.Select(x => x.Nr));
        // While UebertragenAm is unset, the single flag carries FlagNichtÜbertragen; once it is
        // set, the flag value drops to 0 and the order can no longer be deleted.
        Assert.Equal(GKKBestellung.FlagNichtÜbertragen, order.GetFlags().Single().Value);
        Assert.True(order.CanDelete());

        order.UebertragenAm = LocalDate.Today;
        Assert.Equal(0, order.GetFlags().Single().Value);
        Assert.False(order.CanDelete());
    }

    [Fact]
    public void ValidatorWantsKnownArticlesAValidNumberAndTheAccidentDate()
    {
        var order = Order();
        ((IWithClean)order).Clean();
        // With a null article list any article passes, while a list without 4711 rejects the
        // order.
        Assert.True(new GKKBestellungValidator(null).Validate(order).IsValid);
        Assert.False(new GKKBestellungValidator(["1000"]).Validate(order).IsValid);

        order.Unfall = true;
        // Setting Unfall fills UnfallVom with today's date.
        Assert.Equal(LocalDate.Today.Date, order.UnfallVom.Date);
        order.UnfallVom = null;
        order.VNummer = "1238 010180";
        var errors = new GKKBestellungValidator(["4711"]).Validate(order).Errors.Select(x => x.ErrorMessage).ToArray();
        Assert.Equal(["Die Versicherungsnummer ist ungültig.", "Das Datum des Unfalls fehlt."], errors);

        order.UnfallVom = LocalDate.Today;
        order.VNummer = "1237 010180";
        Assert.True(new GKKBestellungValidator(["4711"]).Validate(order).IsValid);
    }
}
