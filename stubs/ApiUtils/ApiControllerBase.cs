// Stand-in for the maker's framework (GALREVAN.Framework.ApiUtils) and its sign-in service:
// the caller is read from the request headers X-User-Id and X-Application-Id.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Responses;

namespace GALREVAN.Framework.ApiUtils.Controllers
{
    public abstract class ApiControllerBase : ControllerBase
    {
        private readonly ILogger _logger;

        protected ApiControllerBase(ILogger logger)
        {
            _logger = logger;
        }

        protected async Task<IActionResult> ExecuteFunction<T>(Func<RequestUser, Guid?, Task<T>> function)
        {
            if (!Guid.TryParse(Request.Headers["X-User-Id"], out var userId))
            {
                return Unauthorized(new Response(401, "Unauthorized"));
            }
            Guid.TryParse(Request.Headers["X-Application-Id"], out var applicationId);
            try
            {
                var result = await function(new RequestUser { UserId = userId, ApplicationId = applicationId }, null);
                return Ok(result is Response ? result : new ResponseObject<T>(result));
            }
            catch (ArgumentException ex)
            {
                return BadRequest(new Response(400, ex.Message));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                return StatusCode(500, new Response(500, ex.Message));
            }
        }
    }
}
