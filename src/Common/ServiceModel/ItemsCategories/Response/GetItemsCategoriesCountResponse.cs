/*
 * Count of item categories. A null count sets the status false and leaves Count at zero, so zero
 * with a true status means a real empty result.
 */
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.ItemsCategories.Response
{
    [System.Serializable]
    public class GetItemsCategoriesCountResponse : ResponseModel
    {
        public int Count { get; set; }

        public GetItemsCategoriesCountResponse(int? count) : base(count.HasValue)
        {
            Count = count.GetValueOrDefault();
        }

        public GetItemsCategoriesCountResponse(System.Exception ex, int code) : base(ex, code)
        {
        }
    }
}
