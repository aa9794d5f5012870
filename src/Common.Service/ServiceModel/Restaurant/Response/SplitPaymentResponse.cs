/*
 * Outcome only: a bool Result, or failure with the base exception's message and the supplied code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Restaurant.Response
{
    [Serializable]
    public class SplitPaymentResponse : ResponseModel
    {
        public SplitPaymentResponse(bool res) : base(res)
        {
        }

        public SplitPaymentResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
