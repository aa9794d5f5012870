using System;

namespace Common.Service.ServiceHelper
{
    /// <summary>
    /// The base of every server response: the result and, for a failed one, the
    /// error's message and code.
    /// </summary>
    [Serializable]
    public class ResponseModel
    {
        public bool Result { get; set; }

        public string Message { get; set; }

        public int Code { get; set; }

        public ResponseModel(bool result)
        {
            Result = result;
        }

        public ResponseModel(Exception ex, int code)
        {
            Result = false;
            Message = ex?.GetBaseException().Message;
            Code = code;
        }
    }
}
