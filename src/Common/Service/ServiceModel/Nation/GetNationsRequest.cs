/*
 * Request for a list of nations; it carries a NationsFilter and is typed to GetNationsResponse.
 */
using Common.Model.Filter;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class GetNationsRequest : IReturn<GetNationsResponse>
    {
        public NationsFilter Filter { get; set; }

        public GetNationsRequest(NationsFilter filter)
        {
            Filter = filter;
        }
    }
}
