/*
 * Fetches item categories matching an ItemsCategoriesFilter and replies with
 * GetItemsCategoriesResponse. It also implements IGetItemsCategoriesRequest. It sits in the
 * ItemsCategories namespace rather than its Request sub-namespace.
 */
using Common.Model.Filter;
using Common.Service.ServiceModel.ItemsCategories.Response;
using ServiceStack;
using StandardHelper.Models.Services.Interfaces;

namespace Common.Service.ServiceModel.ItemsCategories
{
    [System.Serializable]
    public class GetItemsCategoriesRequest : IReturn<GetItemsCategoriesResponse>, IGetItemsCategoriesRequest
    {
        public ItemsCategoriesFilter Filter { get; set; }

        public GetItemsCategoriesRequest(ItemsCategoriesFilter itemsCategoriesFilter)
        {
            Filter = itemsCategoriesFilter;
        }
    }
}
