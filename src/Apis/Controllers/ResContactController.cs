/*
 * Exposes contact records over a versioned REST route, where every action hands a lambda to the
 * inherited ExecuteFunction, which supplies the calling user and an optional application id. Each
 * lambda uses that id or, when it is null, the user's own ApplicationId. It then calls
 * IResContactService and maps the resulting ResContact entities to ResContactResponseModel. Writes
 * follow a fixed order: load when the current row is needed, change, save through the service,
 * then record one audit event through ILoggingService. Because of that order, a failed find or
 * save throws before any event is sent. Single update, patch and delete look the record up first
 * and stop with an ArgumentException when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Asp.Versioning;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.BaseService.Apis.Models;
using GALREVAN.BaseService.Business.Interfaces;
using GALREVAN.BaseService.Business.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Responses;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Business.Enums;

namespace GALREVAN.BaseService.Apis.Controllers
{
    /// <summary>
    /// The version segment in the route is read by the URL-segment version reader configured at
    /// startup, so requests go to paths such as v1.0/res-contact.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("v{api-version:apiVersion}/res-contact")]
    [ApiController]
    public class ResContactController : ApiControllerBase
    {
        /// <summary>
        /// Data access for contacts; every call here passes the resolved application id as its
        /// first argument.
        /// </summary>
        private readonly IResContactService _resContactService;
        /// <summary>
        /// Audit sink; each write action sends one TrackEvent after its service call has returned.
        /// </summary>
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// The logger goes to ApiControllerBase; only the two services are kept for the actions.
        /// </summary>
        public ResContactController(IResContactService resContactsService, ILoggingService loggingService, ILogger<ResContactController> logger) : base(logger)
        {
            _resContactService = resContactsService;
            _loggingService = loggingService;
        }

        [HttpGet]
        [ProducesResponseType(typeof(ResponsePagination<ResContactResponseModel>), 200)]
        public async Task<IActionResult> GetAll([FromQuery] string reference, [FromQuery] string label, [FromQuery] int page = 1, [FromQuery] int size = 20, [FromQuery] string sort = "", [FromQuery] string filter = "{ }")
        {
            var result = await ExecuteFunction(async (user, applicationId) =>
            {
                // The filter JSON supplies the remaining query fields, and the default "{ }"
                // yields a model with every property at its default. The explicit query parameters
                // are assigned after deserialization, so they replace any values the JSON gave for
                // the same fields; for example, page=3 in the query wins over a page set inside
                // filter.
                var queryModel = JsonSerializer.Deserialize<ResContactQueryModel>(filter);
                queryModel.Label = label;
                queryModel.Ref = reference;
                queryModel.Sort = sort;
                queryModel.PageSize = size;
                queryModel.CurrentPage = page;

                // OwnerId is overwritten with the caller's id after deserialization, so any owner
                // given in the filter JSON is replaced.
                queryModel.OwnerId = user.UserId;

                // The application id from the request takes precedence, and the user's
                // ApplicationId is only the fallback when it is null. For example, page=2 and
                // size=20 reach the service as CurrentPage 2 and PageSize 20.
                var entities = await _resContactService.GetAllAsync(applicationId ?? user.ApplicationId, queryModel);
                return AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(entities);
            });

            return result;
        }

        [HttpGet("{id}")]
        [ProducesResponseType(typeof(ResponseObject<ResContactResponseModel>), 200)]
        public async Task<IActionResult> Get(Guid id)
        {
            var result = await ExecuteFunction(async (user, applicationId) =>
            {
                // A missing record is not treated as an error here; whatever FindAsync returns,
                // null included, goes straight to the mapper.
                var entity = await _resContactService.FindAsync(applicationId ?? user.ApplicationId, id);
                return AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(entity);
            });
            return result;
        }

        [HttpPost]
        [ProducesResponseType(typeof(ResponseObject<ResContactResponseModel>), 200)]
        public async Task<IActionResult> Create([FromBody] ResContactUpdateResquestModel model)
        {
            var result = await ExecuteFunction(async (actor, applicationId) =>
            {
                var appId = applicationId ?? actor.ApplicationId;
                var mapper = AutoMapperUtils.GetIgnoreNullMapper<ResContactUpdateResquestModel, Entities.ResContact>();
                // No existing row is loaded, so the entity holds only what the body maps onto a
                // new instance. The id used in the log and response comes from the entity
                // SaveAsync returns.
                var entity = mapper.Map<ResContactUpdateResquestModel, Entities.ResContact>(model);
                var ent = await _resContactService.SaveAsync(appId, entity, actor.UserId);
                // Creation is recorded with ActionEvent.EDIT; only the CreateResContact label
                // tells it apart from an update in the audit trail.
                _loggingService.TrackEvent(appId, actor, "BaseService", ActionEvent.EDIT, "ResContact", ent.Id.ToString(), $"CreateResContact[{ent.Name}]");
                return AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(ent);
            });
            return result;
        }

        [HttpPut("{id}")]
        [ProducesResponseType(typeof(ResponseObject<ResContactResponseModel>), 200)]
        public async Task<IActionResult> Update(Guid id, [FromBody] ResContactUpdateResquestModel model)
        {
            var result = await ExecuteFunction(async (actor, applicationId) =>
            {
                var appId = applicationId ?? actor.ApplicationId;
                // The lookup runs before any mapping, so an unknown id throws before anything is
                // saved or logged.
                var entity = await _resContactService.FindAsync(appId, id);
                if (entity == null)
                {
                    throw new ArgumentException("ResContactNotFound");
                }
                var mapper = AutoMapperUtils.GetMapper<ResContactUpdateResquestModel, Entities.ResContact>();
                // Mapping into the loaded instance keeps entity members the request model does not
                // carry, such as its stored identity, while members it does carry take the body's
                // values.
                entity = mapper.Map(model, entity);
                // This is assigned explicitly after mapping, so the entity ends up with exactly
                // the body's MetadataContentObjs list, even when that list is null.
                entity.MetadataContentObjs = model.MetadataContentObjs;

                // The route id alone selects the record, because the update body has no id
                // property.
                var ent = await _resContactService.SaveAsync(appId, entity, actor.UserId);
                _loggingService.TrackEvent(appId, actor, "BaseService", ActionEvent.EDIT, "ResContact", ent.Id.ToString(), $"UpdateResContact[{ent.Name}]");
                return AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(ent);
            });
            return result;
        }

        [HttpPatch("{id}")]
        [ProducesResponseType(typeof(ResponseObject<ResContactResponseModel>), 200)]
        public async Task<IActionResult> PatchUpdate(Guid id, [FromBody] ResContactPatchUpdateResquestModel model)
        {
            var result = await ExecuteFunction(async (actor, applicationId) =>
            {
                var appId = applicationId ?? actor.ApplicationId;
                // The route id selects the record; an Id sent in the patch body is not read by
                // this action.
                var entity = await _resContactService.FindAsync(appId, id);
                if (entity == null)
                {
                    throw new ArgumentException("ResContactNotFound");
                }
                // Each field is copied only when the body sends a non-null value, so an omitted or
                // null field keeps its stored value and cannot be cleared through this route. An
                // empty string or an empty list does overwrite. For example, a body with only a
                // name changes Name and leaves every other field as stored.
                if (model.RefsObject != null)
                {
                    entity.RefsObject = model.RefsObject;
                }
                if (model.Name != null)
                {
                    entity.Name = model.Name;
                }
                if (model.Title != null)
                {
                    entity.Title = model.Title;
                }
                if (model.Fullname != null)
                {
                    entity.Fullname = model.Fullname;
                }
                if (model.Birthday.HasValue)
                {
                    entity.Birthday = model.Birthday;
                }
                if (model.EventsObject != null)
                {
                    entity.EventsObject = model.EventsObject;
                }
                if (model.TelephonesObject != null)
                {
                    entity.TelephonesObject = model.TelephonesObject;
                }
                if (model.AddressesObject != null)
                {
                    entity.AddressesObject = model.AddressesObject;
                }
                if (model.OrganizationsObject != null)
                {
                    entity.OrganizationsObject = model.OrganizationsObject;
                }
                if (model.EmailObject != null)
                {
                    entity.EmailObject = model.EmailObject;
                }
                if (model.WebsiteObject != null)
                {
                    entity.WebsiteObject = model.WebsiteObject;
                }
                if (model.Notes != null)
                {
                    entity.Notes = model.Notes;
                }
                if (model.ImageUrl != null)
                {
                    entity.ImageUrl = model.ImageUrl;
                }
                if (model.QRCodeUrl != null)
                {
                    entity.QRCodeUrl = model.QRCodeUrl;
                }
                if (model.LabelsObjs != null)
                {
                    entity.LabelsObjs = model.LabelsObjs;
                }
                // IsShared and IsActive are nullable on the patch model, which lets an absent flag
                // be told apart from false here.
                if (model.IsShared.HasValue)
                {
                    entity.IsShared = model.IsShared.Value;
                }
                // Order is already nullable on the base model, so zero is applied while an omitted
                // value is not.
                if (model.Order.HasValue)
                {
                    entity.Order = model.Order.Value;
                }
                if (model.IsActive.HasValue)
                {
                    entity.IsActive = model.IsActive.Value;
                }
                if (model.MetadataContent != null)
                {
                    entity.MetadataContent = model.MetadataContent;
                }
                if (model.MetaContentType != null)
                {
                    entity.MetaContentType = model.MetaContentType;
                }

                var ent = await _resContactService.SaveAsync(applicationId ?? actor.ApplicationId, entity, actor.UserId);
                _loggingService.TrackEvent(appId, actor, "BaseService", ActionEvent.EDIT, "ResContact", ent.Id.ToString(), $"UpdateResContact[{ent.Name}]");
                return AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(ent);
            });
            return result;
        }

        /// <summary>
        /// This bulk patch applies only IsShared; every other field in the bodies is ignored.
        /// </summary>
        [HttpPatch("many")]
        [ProducesResponseType(typeof(ResponseObject<ResContactResponseModel>), 200)]
        public async Task<IActionResult> PatchUpdate([FromBody] List<ResContactPatchUpdateResquestModel> models)
        {
            var result = await ExecuteFunction(async (actor, applicationId) =>
            {
                var appId = applicationId ?? actor.ApplicationId;
                // Collects only the records actually saved, in body order, and feeds both the
                // audit event and the response.
                var updated = new List<Entities.ResContact>();
                foreach (var model in models)
                {
                    // Entries without an id, with an empty Guid, or whose record is not found are
                    // skipped silently instead of failing the batch.
                    if (model.Id != null && model.Id != Guid.Empty)
                    {
                        var entity = await _resContactService.FindAsync(applicationId ?? actor.ApplicationId, model.Id.Value);
                        if (entity != null)
                        {
                            if (model.IsShared.HasValue)
                            {
                                entity.IsShared = model.IsShared.Value;
                            }

                            // Saves run one at a time in body order, and an entry that omits
                            // IsShared is still saved unchanged.
                            var ent = await _resContactService.SaveAsync(applicationId ?? actor.ApplicationId, entity, actor.UserId);
                            updated.Add(ent);
                        }
                    }
                }
                // One event covers the whole batch, with ids and names joined by commas; for
                // example, contacts A and B give "UpdateResContact[A,B]". The event is sent even
                // when nothing was updated, with empty joined strings.
                _loggingService.TrackEvent(appId, actor, "BaseService", ActionEvent.EDIT, "ResContact", string.Join(",", updated.Select(x => x.Id.ToString())), $"UpdateResContact[{string.Join(",", updated.Select(x => x.Name))}]");
                return AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(updated);
            });
            return result;
        }

        [HttpDelete("{id}")]
        [ProducesResponseType(typeof(ResponseObject<ResContactResponseModel>), 200)]
        public async Task<IActionResult> Delete(Guid id)
        {
            var result = await ExecuteFunction(async (actor, applicationId) =>
            {
                var appId = applicationId ?? actor.ApplicationId;
                // Existence is checked first, so a missing id throws before DeleteAsync runs or
                // any event is logged.
                var entity = await _resContactService.FindAsync(applicationId ?? actor.ApplicationId, id);
                if (entity == null)
                {
                    throw new ArgumentException("ResContactNotFound");
                }

                // The entity returned by DeleteAsync, not the one found above, supplies the
                // response and the logged id and name.
                var ent = await _resContactService.DeleteAsync(applicationId ?? actor.ApplicationId, id, actor.UserId);
                var del = AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(ent);
                _loggingService.TrackEvent(appId, actor, "BaseService", ActionEvent.DELETE, "ResContact", del.Id.ToString(), $"DeleteResContact[{del.Name}]");
                return ResponseUtils.CreateReponseDeleteModel(del);
            });
            return result;
        }

        [HttpPost("delete/many")]
        [ProducesResponseType(typeof(ResponseList<ResContactResponseModel>), 200)]
        public async Task<IActionResult> DeleteMany([FromBody] Guid[] deleteIds)
        {
            var result = await ExecuteFunction(async (actor, applicationId) =>
            {
                var appId = applicationId ?? actor.ApplicationId;
                // Unlike single delete there is no existence check here. Only what DeleteManyAsync
                // returns appears in the log and the response, so ids it does not report are
                // absent from both.
                var ents = await _resContactService.DeleteManyAsync(appId, deleteIds, actor.UserId);
                // The deleted entities are materialized once, and the same mapped list is used for
                // the joined log text and the response.
                var del = AutoMapperUtils.AutoMap<Entities.ResContact, ResContactResponseModel>(ents.ToList());
                _loggingService.TrackEvent(appId, actor, "BaseService", ActionEvent.DELETE, "ResContact", string.Join(",", del.Select(x => x.Id.ToString())), $"DeleteResContact[{string.Join(",", del.Select(x => x.Name))}]");
                return ResponseUtils.CreateReponseDeleteMulti(del);
            });
            return result;
        }
    }
}
