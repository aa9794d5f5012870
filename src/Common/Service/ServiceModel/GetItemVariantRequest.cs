/*
 * Request for a single item variant by its long ListId; it is typed to GetItemVariantResponse.
 */
using ServiceStack;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class GetItemVariantRequest : IReturn<GetItemVariantResponse>
    {
        public long ListId { get; set; }

        public GetItemVariantRequest(long listId)
        {
            ListId = listId;
        }
    }
}
