/*
 * Sends a single order, identified by OrderId, to the kitchen, with CreatedBy naming who sent it.
 * It also implements ISendRestaurantOrderToKitchenRequest, so code typed on that interface accepts
 * it.
 */
using Common.Service.ServiceModel.Restaurant.Response;
using ServiceStack;
using StandardHelper.Models.Services.Interfaces;

namespace Common.Service.ServiceModel.Restaurant.Request
{
    [System.Serializable]
    public class SendRestaurantOrderToKitchenRequest : IReturn<SendRestaurantOrderToKitchenResponse>, ISendRestaurantOrderToKitchenRequest
    {
        public long OrderId { get; set; }
        
        public string CreatedBy { get; set; }

        public SendRestaurantOrderToKitchenRequest(long orderId, string createdBy)
        {
            OrderId = orderId;
            CreatedBy = createdBy;
        }
    }
}
