/*
 * Drives rating forms through their view models. Show loads a fresh form and returns its question
 * entries, and the answers set through ValueStr feed Sum, HasRisk, IsComplete and SumDisplay. The
 * second test covers how the psychocheck factory starts a blank form or continues one from a
 * template.
 */
using Telbezo.Data.Forms;
using Telbezo.Data.Forms.Psychochecks;
using Telbezo.Data.Forms.Questions;
using Telbezo.Data.Forms.Ratings;

namespace Telbezo.Tests;

public class FormRatingTests
{
    /// <summary>
    /// SetData loads the form first; the view model is then cast to IFormVMWithQuestions and only
    /// its QuestionEntry items are kept.
    /// </summary>
    private static async Task<QuestionEntry[]> Show(IFormVM vm, IForm form)
    {
        await vm.SetData(FormContext.Start, form);
        return [.. ((IFormVMWithQuestions)vm).Entries.OfType<QuestionEntry>()];
    }

    [Fact]
    public async Task Ratings_sum_their_scored_items_and_Braden_flags_a_low_total_as_risk()
    {
        Assert.Empty(QuestionSetValidator.Validate(BradenQuestions.QuestionSet));
        var vm = new BradenViewModel();
        var entries = await Show(vm, ((IFormFactory)new BradenFactory()).Create());
        foreach (var e in entries) e.ValueStr = "3";
        // Six entries answered 3 each give 18, and HasRisk is already true at that total.
        Assert.Equal(18, vm.Sum);
        Assert.True(vm.HasRisk);

        entries[0].ValueStr = "viel"; // not a number: the answer is cleared, the rating is incomplete
        Assert.False(vm.IsComplete);
        Assert.False(vm.HasRisk);

        // Creating from existing data yields a copy whose version is one higher; its answers are
        // read back below.
        var copy = BradenFactory.Create(vm.Data);
        Assert.Equal(vm.Data.Version + 1, copy.Version);
        // Without the cleared first entry, the five remaining answers of 3 give 15 in the copy.
        Assert.Equal(15, entries.Skip(1).Sum(e => new QuestionEntry(copy, e.Key).GetSelectedScore()));

        // BESD sums its scored questions only; an option it does not have scores nothing
        var besd = new BesdViewModel();
        // Question 1 gets 7 and every other question gets 2, which gives 8 of a possible 10.
        foreach (var e in await Show(besd, ((IFormFactory)new QuestionFormFactory<Besd>()).Create())) e.ValueStr = e.Key == 1 ? "7" : "2";
        Assert.Equal("8 Punkte von maximal 10 möglichen Punkten.", besd.SumDisplay);
    }

    [Fact]
    public void Psychocheck_factory_starts_blank_or_continues_a_psychocheck()
    {
        IFormByTemplateFactory factory = new PsychocheckFactory();
        var blank = (Psychocheck)factory.Create();
        Assert.Equal(Psychocheck.Localization.ItemsA.Keys, blank.Entries.Keys);
        Assert.True(blank.IsEmpty());

        blank.Entries[1] = "ruhig";
        var next = (Psychocheck)factory.Create(blank);
        Assert.Equal((1, "ruhig"), (next.Version, next.Entries[1]));

        var fromOther = (Psychocheck)factory.Create(new Braden()); // another form is no template
        Assert.Equal(0, fromOther.Version);
        Assert.True(fromOther.IsEmpty());
    }
}
