/*
 * Wraps an array of item variants. A null array makes Result false, but an empty array is a
 * success; on an exception the array stays null.
 */
using Common.Model;
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class GetItemVariantsResponse : ResponseModel
    {
        public ItemVariantModel[] ItemVariantModels { get; set; }

        public GetItemVariantsResponse(ItemVariantModel[] itemVariantModels) : base(itemVariantModels != null)
        {
            ItemVariantModels = itemVariantModels;
        }

        public GetItemVariantsResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
