/*
 * List reply. Passing null gives ResponseModel false and a null array, while any array, even an
 * empty one, gives true. The other constructor forwards an exception and a code.
 */
using Common.Model;
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.Numerations.Response
{
    public class GetNumerationsResponse : ResponseModel
    {
        public NumerationsModel[] NumerationsModels { get; set; }

        public GetNumerationsResponse(NumerationsModel[] numerationsModels) : base(numerationsModels != null)
        {
            NumerationsModels = numerationsModels;
        }

        public GetNumerationsResponse(System.Exception ex, int code) : base(ex, code)
        {
        }
    }
}
