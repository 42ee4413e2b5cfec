// Stand-in for the maker's framework (GALREVAN.Framework.Common): the caller, a page of items and the delete answers.
using System;
using System.Collections.Generic;
using GALREVAN.Framework.Common.Responses;

namespace GALREVAN.Framework.Common
{
    public class RequestUser
    {
        public Guid UserId { get; set; }
        public Guid ApplicationId { get; set; }
    }

    public class Pagination<T>
    {
        public List<T> Content { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public int TotalRecords { get; set; }
    }

    public static class ResponseUtils
    {
        public static ResponseObject<T> CreateReponseDeleteModel<T>(T item) => new ResponseObject<T>(item, "Deleted");

        public static ResponseList<T> CreateReponseDeleteMulti<T>(List<T> items) => new ResponseList<T>(items, "Deleted");
    }
}
