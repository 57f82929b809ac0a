using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Notes;

namespace Telbezo.Tests;

public class CmdQryMessageTests
{
    [Fact]
    public void Notes_query_goes_through_the_any_body_and_a_command_result_parses_back()
    {
        // The query the engagements scope sends, packed as CmdQryHttpClient posts it to cmdqry/query.
        var subjectId = new Uid { Id = ByteString.CopyFrom(Guid.Parse("6f1c2a34-0b5d-4e7f-9a8b-1c2d3e4f5a6b").ToByteArray()) };
        var query = new GetTagedNotesQuery { From = new LocalDate(2024, 3, 15).Date, To = new LocalDate(2024, 3, 21, 23, 59) };
        query.SubjectIds.Add(subjectId);
        var body = Any.Pack(query).ToByteArray();

        var any = Any.Parser.ParseFrom(body);
        Assert.Equal("type.googleapis.com/Telbezo.Data.Cqrs.Notes.GetTagedNotesQuery", any.TypeUrl);
        var received = any.Unpack<GetTagedNotesQuery>();
        Assert.Equal(query, received);
        Assert.Equal(15, received.From.Day);
        Assert.Equal(23 * 60 + 59, received.To.TimeValue);
        Assert.Equal(subjectId, received.SubjectIds.Single());

        // A command's answer body is read with CommandResult.Parser, as in ExecuteAsync.
        var answer = CommandResult.Parser.ParseFrom(CommandResult.CreateError("denied").ToByteArray());
        Assert.False(answer.IsSuccess);
        Assert.Equal("denied", answer.ErrorMessage);
        Assert.True(CommandResult.Parser.ParseFrom(CommandResult.CreateSuccess().ToByteArray()).IsSuccess);
    }
}
