/*
 * Returns a count. A null count gives Result false and a Count of 0, so check Result before
 * trusting a 0; a failure carries its message and code.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel
{
    [Serializable]
    public class GetItemVariantCountResponse : ResponseModel
    {
        public int Count { get; set; }

        public GetItemVariantCountResponse(int? count) : base(count.HasValue)
        {
            Count = count.GetValueOrDefault();
        }

        public GetItemVariantCountResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
