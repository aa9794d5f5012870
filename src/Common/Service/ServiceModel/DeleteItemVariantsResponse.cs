/*
 * Reply to a variant deletion: the bool constructor sets Result, and the exception constructor
 * sets Result false with a message and code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class DeleteItemVariantsResponse : ResponseModel
    {
        public DeleteItemVariantsResponse(bool res) : base(res)
        {
        }

        public DeleteItemVariantsResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
