// Stand-in for the maker's logging service (GALREVAN.Framework.Logging): each tracked event is one line of the program's log.
using System;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Logging.Business.Enums;

namespace GALREVAN.Framework.Logging.Business.Enums
{
    public enum ActionEvent
    {
        EDIT,
        DELETE
    }
}

namespace GALREVAN.Framework.Logging
{
    public interface ILoggingService
    {
        void TrackEvent(Guid applicationId, RequestUser actor, string service, ActionEvent action, string objectType, string objectId, string description);
    }

    public class LoggingService : ILoggingService
    {
        private readonly ILogger<LoggingService> _logger;

        public LoggingService(ILogger<LoggingService> logger)
        {
            _logger = logger;
        }

        public void TrackEvent(Guid applicationId, RequestUser actor, string service, ActionEvent action, string objectType, string objectId, string description)
        {
            _logger.LogInformation("{ApplicationId} {UserId} {Service} {Action} {ObjectType} {ObjectId} {Description}",
                applicationId, actor.UserId, service, action, objectType, objectId, description);
        }
    }
}
