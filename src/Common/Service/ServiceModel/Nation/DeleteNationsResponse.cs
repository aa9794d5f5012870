/*
 * Reply to a nation deletion: it sets Result from a bool, or sets Result false with an error
 * message and code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class DeleteNationsResponse : ResponseModel
    {
        public DeleteNationsResponse(bool res) : base(res)
        {
        }

        public DeleteNationsResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
