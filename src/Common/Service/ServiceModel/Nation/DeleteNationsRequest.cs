/*
 * ServiceStack request carrying the nations to delete as one array; it is typed to
 * DeleteNationsResponse.
 */
using Common.Model;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class DeleteNationsRequest : IReturn<DeleteNationsResponse>
    {
        public NationModel[] NationModels { get; set; }

        public DeleteNationsRequest(NationModel[] nationModels)
        {
            NationModels = nationModels;
        }
    }
}
