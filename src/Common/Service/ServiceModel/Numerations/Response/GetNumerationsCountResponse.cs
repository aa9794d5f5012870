/*
 * Count reply in which a null count makes the base status false and Count zero. For example, null
 * gives (false, 0) and 7 gives (true, 7).
 */
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.Numerations.Response
{
    [System.Serializable]
    public class GetNumerationsCountResponse : ResponseModel
    {
        public int Count { get; set; }

        public GetNumerationsCountResponse(int? count) : base(count.HasValue)
        {
            Count = count.GetValueOrDefault();
        }

        public GetNumerationsCountResponse(System.Exception ex, int code) : base(ex, code)
        {
        }
    }
}
