/*
 * Carries only the outcome of a call: the bool constructor sets Result, while the exception
 * constructor records the failure's message and code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Restaurant.Response
{
    [Serializable]
    public class RestaurantFormatsResponse : ResponseModel
    {
        public RestaurantFormatsResponse(bool res) : base(res)
        {
        }

        public RestaurantFormatsResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
