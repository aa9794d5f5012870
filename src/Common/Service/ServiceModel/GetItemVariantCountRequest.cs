/*
 * Request for a count of item variants; it carries an ItemVariantFilter and is typed to
 * GetItemVariantCountResponse.
 */
using Common.Model.Filter;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class GetItemVariantCountRequest : IReturn<GetItemVariantCountResponse>
    {
        public ItemVariantFilter Filter { get; set; }

        public GetItemVariantCountRequest(ItemVariantFilter filter)
        {
            Filter = filter;
        }
    }
}
