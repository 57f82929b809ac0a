/*
 * Returns the image of a subject text as a file. It builds one image query from the route id and
 * the query values. It answers 404 when the query fails or yields no image bytes, and otherwise
 * returns the bytes with a content type derived from the document type.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;

namespace Telbezo.Data.Views.Controllers;

[Route("/stimages/{subjectTextId:guid}")]
[ApiController]
[Authorize]
public class StImagesController : ControllerBase
{
    private readonly ICmdQryEngine cmdQryEngine;
    private readonly ILogger<StImagesController> logger;

    public StImagesController(ICmdQryEngine cmdQryEngine, ILogger<StImagesController> logger)
    {
        this.cmdQryEngine = cmdQryEngine;
        this.logger = logger;
    }

    [HttpGet]
    [ResponseCache(Duration = 3000, Location = ResponseCacheLocation.Client)]
    public async Task<IActionResult> Get(Guid subjectTextId, [FromQuery] int hash2, [FromQuery] int? page,
        [FromQuery] DocumentSize? size)
    {
        logger.LogDebug("StImagesController.Get");
        var qry = new GetSubjectTextImageQuery
        {
            SubjectTextId = subjectTextId.ToUidEx(),
            Size = size ?? 0,
            Hash2 = hash2,
            Page = page ?? 1,
        };
        var qryResult = await cmdQryEngine.QueryAsync(qry);
        if (!qryResult.IsSuccess)
        {
            return NotFound();
        }
        var ar = qry.UnpackOne(qryResult);
        // Both a null result and an empty image end in 404. The debug log records "null" or "0" to
        // tell the two cases apart.
        if (ar == null || ar.Image.Length == 0)
        {
            logger.LogDebug("not found {info}", ar == null ? "null" : "0");
            return NotFound();
        }
        logger.LogDebug("returns file ({info})", ar.Image.Length);
        return File(ar.Image.ToByteArray(), DocumentTypeHelper.GetContentType(ar.Type));
    }
}
