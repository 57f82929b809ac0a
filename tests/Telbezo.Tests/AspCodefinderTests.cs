using Telbezo.Data.Cqrs.Care;
using Telbezo.Medi.Asp;

namespace Telbezo.Tests;

public class AspCodefinderTests
{
    /// <summary>
    /// The Asp-Liste goes FHIR JSON → asp.zip → AspListe.Load, and a medication name from the care
    /// database, spelled differently, still finds its Asp code.
    /// </summary>
    [Fact]
    public async Task FindsCodeOfCareDbNameInListReadBackFromAspZip()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var json = Path.Combine(dir, "asp.json");
        await File.WriteAllTextAsync(json, """
            {"resourceType":"CodeSystem","concept":[
              {"code":"1234567","display":"Pantoloc 40 mg - Filmtabletten","property":[{"code":"packungsgroesse","valueString":"30 Stk"}]},
              {"code":"7654321","display":"Mexalen 500 mg - Tabletten"}]}
            """);
        var zip = Path.Combine(dir, "asp.zip");
        await AspReader.Write(await AspReader.Read(json), zip, "AspListe.dat");
        await using var stream = File.OpenRead(zip);
        var liste = AspListe.Load(stream);

        var codes = new AspCodefinder(liste).Find("Pantoloc® 40mg Filmtabletten");

        Assert.Equal(["1234567"], codes);
        Assert.Equal("30 Stk", liste.Entries[0].Packungsgroesse);
    }
}
