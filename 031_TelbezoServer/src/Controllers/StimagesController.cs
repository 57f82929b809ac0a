/*
 * Serves an image of a subject text to an authorized user. The image is fetched through the query
 * engine and returned with the content type of its stored type, or the request gets 404 when the
 * image is missing.
 */
using Google.Protobuf;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;

namespace Telbezo.Server.Controllers;

[Route("/stimages/{subjectTextId:guid}")]
[ApiController]
[Authorize]
public class StImagesController : ControllerBase
{
    private readonly ICmdQryEngine _cmdQueryEngine;
    private readonly ILogger<StImagesController> _logger;

    public StImagesController(ICmdQryEngine cmdQryEngine, ILogger<StImagesController> logger)
    {
        _cmdQueryEngine = cmdQryEngine;
        _logger = logger;
    }

    /// <summary>
    /// Clients may cache the response for 3000 seconds. A missing size falls back to the enum's
    /// default value and a missing page falls back to 1, while hash2 is passed into the query
    /// unchanged.
    /// </summary>
    [HttpGet]
    [ResponseCache(Duration = 3000, Location = ResponseCacheLocation.Client)]
    public async Task<IActionResult> Get(Guid subjectTextId, [FromQuery] int hash2, [FromQuery] int? page,
        [FromQuery] DocumentSize? size)
    {
        _logger.LogDebug("StImagesController.Get");
        var qry = new GetSubjectTextImageQuery
                  {
                      SubjectTextId = subjectTextId.ToUidEx(), Size = size ?? default,
                      Hash2 = hash2, Page = page ?? 1
                  };
        var result = await _cmdQueryEngine.QueryAsync(qry);
        // A failed query gets 404, the same answer as a missing image.
        if (!result.IsSuccess)
        {
            return NotFound();
        }

        var value = qry.UnpackOne(result);
        if (value == null || value.Image.Length == 0)
        {
            // The log shows whether the value was absent ("null") or present with no image bytes
            // ("0").
            _logger.LogDebug("not found {info}", value == null ? "null" : "0");
            return NotFound();
        }

        _logger.LogDebug("returns file ({info})", value.Image.Length);
        return File(value.Image.ToByteArray(), value.Type.GetContentType());
    }
}
