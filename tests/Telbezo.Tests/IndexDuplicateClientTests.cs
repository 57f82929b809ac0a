using Telbezo.Index.Service;
using Telbezo.Index.Service.Model;

namespace Telbezo.Tests;

// 014: the comparers that Administration uses to find a client recorded twice.
public class IndexDuplicateClientTests
{
    private static IndexAttribute[] Client(string family, string given, string ssn, string street, string postcode, string city) =>
    [
        new() { Type = AttributeType.Familyname, Value = family },
        new() { Type = AttributeType.Givenname, Value = given },
        new() { Type = AttributeType.Ssn, Value = ssn },
        new() { Type = AttributeType.Street, Value = street },
        new() { Type = AttributeType.Postcode, Value = postcode },
        new() { Type = AttributeType.City, Value = city },
    ];

    private static Likeness Compare(IndexAttribute[] a, IndexAttribute[] b)
    {
        var request = new IndexAttributesCompareRequest();
        request.SideA.Add(a);
        request.SideB.Add(b);
        return new AttributeComparer().Compare(request).Likeness;
    }

    [Fact]
    public void Matches_duplicate_clients_and_keeps_others_apart()
    {
        var kari = Client("Johannessen", "Kari", "12345678901", "Storgata 12", "5003", "Bergen");

        Assert.Equal(Likeness.Equal, Compare(kari, Client("Johannessen", "Kari", "12345678901", "Storgata 12", "5003", "Bergen")));
        // a typo in the family name and a neighbouring postcode still point at the same client
        Assert.Equal(Likeness.AlmostEqual, Compare(kari, Client("Johanessen", "Kari", "12345678901", "Storgata 12", "5005", "Bergen")));
        // no insurance number on one side: the name alone matches at best loosely
        Assert.Equal(Likeness.MaybeEqual, Compare(kari, Client("Johannessen", "", "", "Storgt. 12", "", "")));
        // another person at the same address
        Assert.Equal(Likeness.NotEqual, Compare(kari, Client("Olsen", "Per", "10987654321", "Storgata 12", "5003", "Bergen")));
        // postcodes that are not numbers: the city still tells two places apart
        Assert.Equal(Likeness.NotEqual, Compare(Client("Johannessen", "Kari", "", "Storgata 12", "N-5003", "Bergen"),
            Client("Johannessen", "Kari", "", "Storgata 12", "N-5003", "Oslo")));
        // a given name of spaces only counts as none
        Assert.Equal(Likeness.MaybeEqual, Compare(Client("Johannessen", "   ", "", "", "", ""), Client("Johannessen", "Kari", "", "", "", "")));
    }
}
