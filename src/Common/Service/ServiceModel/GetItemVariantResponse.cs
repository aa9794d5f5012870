/*
 * Wraps one item variant. Result is true only for a non-null variant, so a missing variant reads
 * as failure; the exception constructor sets the message and code.
 */
using Common.Model;
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class GetItemVariantResponse : ResponseModel
    {
        public ItemVariantModel ItemVariantModel { get; set; }

        public GetItemVariantResponse(ItemVariantModel itemVariantModel) : base(itemVariantModel != null)
        {
            ItemVariantModel = itemVariantModel;
        }

        public GetItemVariantResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
