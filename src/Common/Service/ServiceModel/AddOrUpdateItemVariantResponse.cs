/*
 * Returns a saved item variant. Result is true exactly when a non-null variant is given; the
 * exception constructor leaves the variant null and records the base exception's message and the
 * code.
 */
using Common.Model;
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class AddOrUpdateItemVariantResponse : ResponseModel
    {
        public ItemVariantModel ItemVariantModel { get; set; }

        public AddOrUpdateItemVariantResponse(ItemVariantModel itemVariantModel) : base(itemVariantModel != null)
        {
            ItemVariantModel = itemVariantModel;
        }

        public AddOrUpdateItemVariantResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
