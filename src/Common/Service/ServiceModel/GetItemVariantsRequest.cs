/*
 * Request for a list of item variants; it carries an ItemVariantFilter and is typed to
 * GetItemVariantsResponse.
 */
using Common.Model.Filter;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class GetItemVariantsRequest : IReturn<GetItemVariantsResponse>
    {
        public ItemVariantFilter Filter { get; set; }

        public GetItemVariantsRequest(ItemVariantFilter filter)
        {
            Filter = filter;
        }
    }
}
