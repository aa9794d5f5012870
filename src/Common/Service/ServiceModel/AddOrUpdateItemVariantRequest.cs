/*
 * ServiceStack request carrying one item variant to add or update; IReturn ties it to
 * AddOrUpdateItemVariantResponse, so typed clients get that reply type.
 */
using Common.Model;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class AddOrUpdateItemVariantRequest : IReturn<AddOrUpdateItemVariantResponse>
    {
        public ItemVariantModel ItemVariantModel { get; set; }

        public AddOrUpdateItemVariantRequest(ItemVariantModel itemVariantModel)
        {
            ItemVariantModel = itemVariantModel;
        }
    }
}
