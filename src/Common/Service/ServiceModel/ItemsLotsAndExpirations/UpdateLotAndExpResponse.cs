/*
 * Result of a lot and expiration update; it adds no fields and only forwards a flag, or an
 * exception and code, to ResponseModel.
 */
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.ItemsLotsAndExpirations
{
    [System.Serializable]
    public class UpdateLotAndExpResponse : ResponseModel
    {
        public UpdateLotAndExpResponse(bool res) : base(res) { }

        public UpdateLotAndExpResponse(System.Exception ex, int code) : base(ex, code) { }
    }
}
