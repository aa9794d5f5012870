/*
 * Wraps an array of nations. Result is false only for a null array, so an empty array counts as
 * success; on an exception the array stays null.
 */
using Common.Model;
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.Nation
{
    [Serializable]
    public class GetNationsResponse : ResponseModel
    {
        public NationModel[] NationModels { get; set; }

        public GetNationsResponse(NationModel[] nationModels) : base(nationModels != null)
        {
            NationModels = nationModels;
        }

        public GetNationsResponse(Exception ex, int code) : base(ex, code)
        {
        }
    }
}
