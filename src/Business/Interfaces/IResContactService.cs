/*
 * Contract for contact storage scoped by application id: a filtered, sorted and paged listing,
 * lookup by id, create-or-update, and single or bulk deletion, where the calls that change data
 * also take the acting user's id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.BaseService.Business.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.BaseService.Business.Interfaces
{
    public interface IResContactService
    {
        Task<Pagination<ResContact>> GetAllAsync(Guid applicationId, ResContactQueryModel query);
        Task<ResContact> FindAsync(Guid applicationId, Guid id);
        Task<ResContact> SaveAsync(Guid applicationId, ResContact entity, Guid actorId);
        Task<ResContact> DeleteAsync(Guid applicationId, Guid id, Guid actorId);
        Task<List<ResContact>> DeleteManyAsync(Guid applicationId, Guid[] ids, Guid actorId);
    }
}
