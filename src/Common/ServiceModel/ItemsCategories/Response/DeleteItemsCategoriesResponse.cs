/*
 * Reply to deleting item categories, holding only the bool outcome given to ResponseModel, or an
 * exception with its code.
 */
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.ItemsCategories.Response
{
    [System.Serializable]
    public class DeleteItemsCategoriesResponse : ResponseModel
    {
        public DeleteItemsCategoriesResponse(bool res) : base(res)
        {
        }

        public DeleteItemsCategoriesResponse(System.Exception ex, int code) : base(ex, code)
        {
        }
    }
}
