/*
 * Asks for the number of numerations matching a NumerationsFilter. The only constructor requires
 * the filter, and the reply type is GetNumerationsCountResponse.
 */
using Common.Model.Filter;
using Common.Service.ServiceModel.Numerations.Response;
using ServiceStack;

namespace Common.Service.ServiceModel.Numerations.Request
{
    [System.Serializable]
    public class GetNumerationsCountRequest : IReturn<GetNumerationsCountResponse>
    {
        public NumerationsFilter Filter { get; set; }

        public GetNumerationsCountRequest(NumerationsFilter filter)
        {
            Filter = filter;
        }
    }
}
