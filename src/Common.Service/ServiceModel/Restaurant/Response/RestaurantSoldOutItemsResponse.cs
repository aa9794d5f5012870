/*
 * Only the outcome is carried: Result comes from a bool, or it is false with the base exception's
 * message and a code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Restaurant.Response
{
    [Serializable]
    public class RestaurantSoldOutItemsResponse : ResponseModel
    {
        public RestaurantSoldOutItemsResponse(bool res) : base(res)
        {
        }

        public RestaurantSoldOutItemsResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
