/*
 * Contact record and the value objects nested in it; the context's mapping stores the lists as
 * JSON inside the contact row.
 */
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Entities;

namespace GALREVAN.BaseService.Entities
{
    public class ResContact
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Scope key: the service filters its reads and deletes on it, so contacts of other
        /// applications are not returned or removed.
        /// </summary>
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// Set to the acting user when a contact is created. The listing shows a contact to this
        /// owner, or to any viewer in the application when IsShared is set.
        /// </summary>
        public Guid OwnerId { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Fullname { get; set; }
        public DateTime? Birthday { get; set; }
        public List<Event> EventsObject { get; set; }
        public List<Org> OrganizationsObject { get; set; }
        public List<Address> AddressesObject { get; set; }
        public List<Phone> TelephonesObject { get; set; }
        public List<Email> EmailObject { get; set; }
        public List<Website> WebsiteObject { get; set; }
        public string Notes { get; set; }
        public string ImageUrl { get; set; }
        public string QRCodeUrl { get; set; }
        public List<LabelsObj> LabelsObjs { get; set; }
        public List<MetadataValue> MetadataContentObjs { get; set; }
        public string MetadataContent { get; set; }
        public string MetaContentType { get; set; }
        public bool IsShared { get; set; }
        /// <summary>
        /// Default sort key of the listing when no sort is requested.
        /// </summary>
        public int? Order { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// The listing's reference filter keeps contacts whose list holds the given string as an
        /// element.
        /// </summary>
        public List<string> RefsObject { get; set; }
    }

    /// <summary>
    /// Stored inside the contact's JSON column with no key of its own; Org, Address, Phone, Email
    /// and Website below are stored the same way.
    /// </summary>
    public class Event
    {
        public string Type { get; set; }
        public DateTime? Date { get; set; }
    }

    public class Org
    {
        public string Name { get; set; }
        public string Title { get; set; }
    }

    public class Address
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class Phone
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class Email
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class Website
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
