/*
 * Returns the nation saved by the call. Result is true only when the nation is not null; on an
 * exception the nation stays null.
 */
using Common.Model;
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class AddOrUpdateNationResponse : ResponseModel
    {
        public NationModel NationModel { get; set; }

        public AddOrUpdateNationResponse(NationModel nationModel) : base(nationModel != null)
        {
            NationModel = nationModel;
        }

        public AddOrUpdateNationResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
