/*
 * Implements contact storage on the EF Core context, filtering every read and delete by
 * application id. GetAllAsync builds one query step by step (scope, optional filters, sort) and
 * runs it twice, once to count and once for the page. SaveAsync chooses insert or update from
 * whether Id is empty, and DeleteAsync reuses FindAsync to load the row it removes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using GALREVAN.BaseService.Business.Interfaces;
using GALREVAN.BaseService.Business.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.BaseService.Business.Services
{
    public class ResContactService : IResContactService
    {
        private readonly BaseServiceDbContext _context;

        public ResContactService(BaseServiceDbContext context)
        {
            _context = context;
        }

        public async Task<Pagination<ResContact>> GetAllAsync(Guid applicationId, ResContactQueryModel query)
        {
            // Visible rows belong to the same application and are either owned by query.OwnerId or
            // shared; an unset OwnerId is Guid.Empty, which leaves the shared rows plus any stored
            // with an empty owner.
            var contacts = _context.ResContacts.Where(x => x.ApplicationId == applicationId && (x.OwnerId == query.OwnerId || x.IsShared));
            if (!string.IsNullOrEmpty(query.Label))
            {
                contacts = contacts.Where(x => x.LabelsObjs.Any(l => l.Name == query.Label));
            }
            if (!string.IsNullOrEmpty(query.Ref))
            {
                contacts = contacts.Where(x => x.RefsObject.Contains(query.Ref));
            }
            // Sort defaults to Order, and a '-' prefix is stripped here and checked again below,
            // e.g. "-name" becomes "name".
            var sort = string.IsNullOrEmpty(query.Sort) ? nameof(ResContact.Order) : query.Sort.TrimStart('-');
            // Resolves the name case-insensitively to the declared property, so "name" becomes
            // "Name"; a name matching no property is passed on unchanged.
            sort = typeof(ResContact).GetProperty(sort, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance)?.Name ?? sort;
            contacts = query.Sort?.StartsWith('-') == true
                ? contacts.OrderByDescending(x => EF.Property<object>(x, sort))
                : contacts.OrderBy(x => EF.Property<object>(x, sort));

            // Counts the filtered set before paging, then takes one 1-based page: page 2 of size 2
            // over 3 rows skips 2 and returns 1 row, while TotalRecords stays 3.
            return new Pagination<ResContact>
            {
                TotalRecords = await contacts.CountAsync(),
                Content = await contacts.Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize).ToListAsync(),
                CurrentPage = query.CurrentPage,
                PageSize = query.PageSize
            };
        }

        public Task<ResContact> FindAsync(Guid applicationId, Guid id)
        {
            // Gives null when the id is unknown or belongs to another application.
            return _context.ResContacts.FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Id == id);
        }

        public async Task<ResContact> SaveAsync(Guid applicationId, ResContact entity, Guid actorId)
        {
            // An empty Id marks a new contact, which gets a fresh Id and is bound to the given
            // application and to the actor as owner.
            if (entity.Id == Guid.Empty)
            {
                entity.Id = Guid.NewGuid();
                entity.ApplicationId = applicationId;
                entity.OwnerId = actorId;
                _context.ResContacts.Add(entity);
            }
            else
            {
                // Update marks every property modified, so the row is overwritten with the entity
                // as passed, nulls included.
                _context.ResContacts.Update(entity);
            }
            await _context.SaveChangesAsync();
            return entity;
        }

        public async Task<ResContact> DeleteAsync(Guid applicationId, Guid id, Guid actorId)
        {
            var entity = await FindAsync(applicationId, id);
            if (entity != null)
            {
                _context.ResContacts.Remove(entity);
                await _context.SaveChangesAsync();
            }
            return entity;
        }

        public async Task<List<ResContact>> DeleteManyAsync(Guid applicationId, Guid[] ids, Guid actorId)
        {
            // Ids that are unknown or belong to another application are skipped without error, so
            // the returned list holds only the rows actually deleted.
            var entities = await _context.ResContacts.Where(x => x.ApplicationId == applicationId && ids.Contains(x.Id)).ToListAsync();
            _context.ResContacts.RemoveRange(entities);
            await _context.SaveChangesAsync();
            return entities;
        }
    }
}
