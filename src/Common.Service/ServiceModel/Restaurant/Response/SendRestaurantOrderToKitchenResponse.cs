/*
 * A response with no payload: either a plain Result, or a failed Result carrying the innermost
 * exception's message and the given code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Restaurant.Response
{
    [Serializable]
    public class SendRestaurantOrderToKitchenResponse : ResponseModel
    {
        public SendRestaurantOrderToKitchenResponse(bool res) : base(res)
        {
        }

        public SendRestaurantOrderToKitchenResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
