/*
 * ServiceStack request carrying one nation to add or update; IReturn makes
 * AddOrUpdateNationResponse its typed reply.
 */
using Common.Model;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class AddOrUpdateNationRequest : IReturn<AddOrUpdateNationResponse>
    {
        public NationModel NationModel { get; set; }

        public AddOrUpdateNationRequest(NationModel nationModel)
        {
            NationModel = nationModel;
        }
    }
}
