// Stand-in for the maker's framework (GALREVAN.Framework.Common): the answers the API gives.
using System.Collections.Generic;

namespace GALREVAN.Framework.Common.Responses
{
    public class Response
    {
        public Response(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; set; }
        public string Message { get; set; }
    }

    public class ResponseObject<T> : Response
    {
        public ResponseObject(T data, string message = "Success", int code = 200) : base(code, message)
        {
            Data = data;
        }

        public T Data { get; set; }
    }

    public class ResponseList<T> : ResponseObject<List<T>>
    {
        public ResponseList(List<T> data, string message = "Success", int code = 200) : base(data, message, code)
        {
        }
    }

    public class ResponsePagination<T> : ResponseObject<Pagination<T>>
    {
        public ResponsePagination(Pagination<T> data, string message = "Success", int code = 200) : base(data, message, code)
        {
        }
    }
}
