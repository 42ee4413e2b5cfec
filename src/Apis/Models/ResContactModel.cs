/*
 * Defines the contact shapes the API receives and returns. A shared base holds the contact fields
 * and their length limits, the response adds Id and RefsObject, and the update request adds
 * RefsObject. The patch request adds a nullable Id and nullable flags, so partial bodies can leave
 * stored values untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Entities;

namespace GALREVAN.BaseService.Apis.Models
{
    public class ResContactBaseModel : INameEntity, ITitleEntity, IIsActiveEntity, IOrderEntity, ILabelObjectsEntity, IImageEntity, IMetadataContent, IMetadataContentObjs
    {
        /// <summary>
        /// Because the controller is marked [ApiController], a value longer than a StringLength
        /// limit fails model validation before the action runs, for example a 201-character Name.
        /// </summary>
        [StringLength(200)] public string Name { get; set; }
        [StringLength(50)] public string Title { get; set; }

        [StringLength(200)] public string Fullname { get; set; }
        public DateTime? Birthday { get; set; }
        public List<Event> EventsObject { get; set; }
        public List<Org> OrganizationsObject { get; set; }
        public List<Address> AddressesObject { get; set; }
        public List<Phone> TelephonesObject { get; set; }
        public List<Email> EmailObject { get; set; }
        public List<Website> WebsiteObject { get; set; }
        [StringLength(500)]
        public string Notes { get; set; }

        [StringLength(500)]
        public string ImageUrl { get; set; }
        [StringLength(500)]
        public string QRCodeUrl { get; set; }
        public virtual List<LabelsObj> LabelsObjs { get; set; }
        public virtual List<MetadataValue> MetadataContentObjs { get; set; }
        public string MetadataContent { get; set; }
        public string MetaContentType { get; set; }
        public virtual bool IsShared { get; set; }
        /// <summary>
        /// Nullable so an absent order stays distinguishable from zero; PatchUpdate copies it only
        /// when it has a value.
        /// </summary>
        public int? Order { get; set; }
        public bool IsActive { get; set; }
    }

    public class ResContactResponseModel : ResContactBaseModel, INameEntity, ITitleEntity, ILabelObjectsEntity, IImageEntity, IMetadataContent
    {
        public Guid Id { get; set; }
        public List<string> RefsObject { get; set; }
    }

    public class ResContactUpdateResquestModel : ResContactBaseModel, INameEntity, ITitleEntity, ILabelObjectsEntity, IImageEntity, IMetadataContent
    {
        public List<string> RefsObject { get; set; }
    }

    public class ResContactPatchUpdateResquestModel : ResContactUpdateResquestModel, INameEntity, ITitleEntity, ILabelObjectsEntity, IImageEntity, IMetadataContent
    {
        /// <summary>
        /// Nullable because the single-record patch takes its id from the route, while the bulk
        /// patch reads it here and skips entries where it is null or empty.
        /// </summary>
        public Guid? Id { get; set; }
        /// <summary>
        /// Hides the base bool with a nullable one so PatchUpdate can tell an omitted flag from
        /// false; code that reads the object through the base type still sees the base property.
        /// </summary>
        public new bool? IsShared { get; set; }
        public new bool? IsActive { get; set; }
    }
}
