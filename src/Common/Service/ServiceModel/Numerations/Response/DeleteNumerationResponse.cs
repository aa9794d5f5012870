/*
 * Delete reply whose only data is the bool outcome given to ResponseModel, or an exception with
 * its code.
 */
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.Numerations.Response
{
    public class DeleteNumerationResponse : ResponseModel
    {
        public DeleteNumerationResponse(bool res) : base(res)
        {
        }

        public DeleteNumerationResponse(System.Exception ex, int code) : base(ex, code)
        {
        }
    }
}
