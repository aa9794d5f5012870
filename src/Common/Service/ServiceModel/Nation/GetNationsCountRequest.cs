/*
 * Request for a count of nations; it carries a NationsFilter and is typed to
 * GetNationsCountResponse.
 */
using Common.Model.Filter;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class GetNationsCountRequest : IReturn<GetNationsCountResponse>
    {
        public NationsFilter Filter { get; set; }

        public GetNationsCountRequest(NationsFilter filter)
        {
            Filter = filter;
        }
    }
}
