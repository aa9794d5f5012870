/*
 * Asks to delete the given item categories, sent as full ItemsCategoryModel objects, and replies
 * with DeleteItemsCategoriesResponse. The array is stored as passed, null included.
 */
using Common.Model;
using Common.Service.ServiceModel.ItemsCategories.Response;
using ServiceStack;

namespace Common.Service.ServiceModel.ItemsCategories.Request
{
    [System.Serializable]
    public class DeleteItemsCategoriesRequest : IReturn<DeleteItemsCategoriesResponse>
    {
        public ItemsCategoryModel[] ItemsCategoryModels { get; set; }

        public DeleteItemsCategoriesRequest(ItemsCategoryModel[] itemsCategoryModels)
        {
            ItemsCategoryModels = itemsCategoryModels;
        }
    }
}
