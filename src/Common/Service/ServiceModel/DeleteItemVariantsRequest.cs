/*
 * ServiceStack request carrying the item variants to delete as one array; IReturn makes
 * DeleteItemVariantsResponse its typed reply.
 */
using Common.Model;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class DeleteItemVariantsRequest : IReturn<DeleteItemVariantsResponse>
    {
        public ItemVariantModel[] ItemVariantModels { get; set; }

        public DeleteItemVariantsRequest(ItemVariantModel[] itemVariantModels)
        {
            ItemVariantModels = itemVariantModels;
        }
    }
}
