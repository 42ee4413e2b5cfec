/*
 * Plain data class holding one contact's names, optional birthday, lists of events, addresses,
 * phones, emails and labels, image and QR code URLs and metadata, with length limits declared
 * through data annotations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using GALREVAN.Framework.Entities;

namespace GALREVAN.BaseService.Apis.Models {
    public class ResContactResquestModel : INameEntity, ITitleEntity, ILabelObjectsEntity, IImageEntity, IMetadataContent {
        /// <summary>
        /// No list property is initialized here, so each stays null until a caller assigns it.
        /// </summary>
        public List<string> RefsObject { get; set; }

        #region Properties

        /// <summary>
        /// StringLength caps are checked only when data-annotation validation runs on this object,
        /// not on assignment.
        /// </summary>
        [StringLength(200)]
        public string Name { get; set; }

        [StringLength(50)]
        public string Title { get; set; }

        [StringLength(200)]
        public string Fullname { get; set; }

        /// <summary>
        /// Nullable, so a missing birthday stays null rather than a default date.
        /// </summary>
        public DateTime? Birthday { get; set; }

        public List<BaseService.Entities.Event> EventsObject { get; set; }

        public List<BaseService.Entities.Address> AddressesObject { get; set; }

        public List<BaseService.Entities.Phone> TelephonesObject { get; set; }

        public List<BaseService.Entities.Email> EmailObject { get; set; }

        [StringLength(500)]
        public string ImageUrl { get; set; }

        [StringLength(500)]
        public string QRCodeUrl { get; set; }

        public List<LabelsObj> LabelsObjs { get; set; }
        /// <summary>
        /// Unlike the other strings, these two metadata fields carry no length limit.
        /// </summary>
        public string MetadataContent { get; set; }
        public string MetaContentType { get; set; }

        #endregion
    }
}
