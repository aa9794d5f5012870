/*
 * Wraps a nation count. A null count becomes Count 0 with Result false, so Result tells "none"
 * apart from "zero".
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class GetNationsCountResponse : ResponseModel
    {
        public int Count { get; set; }

        public GetNationsCountResponse(int? count) : base(count.HasValue)
        {
            Count = count.GetValueOrDefault();
        }

        public GetNationsCountResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
