/*
 * Carries no data besides the outcome. One constructor sets Result directly, the other marks
 * failure with the exception's message and code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Restaurant.Response
{
    [Serializable]
    public class SetRestaurantOrderRowsStatusResponse : ResponseModel
    {
        public SetRestaurantOrderRowsStatusResponse(bool res) : base(res)
        {
        }

        public SetRestaurantOrderRowsStatusResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
