/*
 * Reply to adding or updating a single item category. The model passed in is returned, and a null
 * model sets the ResponseModel status to false. The other constructor forwards an exception and a
 * code.
 */
using Common.Model;
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.ItemsCategories.Response
{
    [System.Serializable]
    public class AddOrUpdateItemsCategoryResponse : ResponseModel
    {
        public ItemsCategoryModel ItemsCategoryModel { get; set; }

        public AddOrUpdateItemsCategoryResponse(ItemsCategoryModel itemsCategoryModel) : base(itemsCategoryModel != null)
        {
            ItemsCategoryModel = itemsCategoryModel;
        }

        public AddOrUpdateItemsCategoryResponse(System.Exception ex, int code) : base(ex, code)
        {
        }
    }
}
