using Common.Enum;
using Common.Model;
using Common.Model.Filter;
using Common.Service.ServiceModel.Documents;
using Common.Service.ServiceModel.Nation;
using ServiceStack;
using System;

namespace Client.Services
{
    public partial class Service
    {
        public NationModel[] GetNations(NationsFilter nationFilter)
        {
            try
            {
                var models = _service.EncryptedClient.Post(new GetNationsRequest(nationFilter));

                return models.NationModels;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return null;
        }

        public int GetNationsCount(NationsFilter nationFilter)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new GetNationsCountRequest(nationFilter));

                return response.Count;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return 0;
        }

        public NationModel AddOrUpdateNation(NationModel nationModel)
        {
            try
            {
                var result = _service.EncryptedClient.Post(new AddOrUpdateNationRequest(nationModel));

                return result.NationModel;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return null;
        }

        public bool DeleteNation(NationModel[] nationModels)
        {
            try
            {
                var result = _service.EncryptedClient.Post(new DeleteNationsRequest(nationModels));

                return result.Result;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return false;
        }

        public GetDefaultNumerationDefaultResponse GetDefaultNumerationDefault(NumerationType numerationType)
        {
            try
            {
                var result = _service.EncryptedClient.Post(new GetDefaultNumerationDefaultRequest(numerationType, true));

                return result;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return null;
        }
    }
}
