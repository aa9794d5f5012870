using Common.Model;
using Common.Model.Filter;
using Common.Service.ServiceModel.Numerations.Request;
using Common.Service.ServiceModel.Numerations.Response;
using ServiceStack;
using System;

namespace Client.Services
{
    public partial class Service
    {
        public GetNumerationsResponse GetItemPrefix(NumerationsFilter filter)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new GetNumerationsRequest(filter));
                return response;
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        public GetNumerationsCountResponse GetItemPrefixCount(NumerationsFilter filter)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new GetNumerationsCountRequest(filter));
                return response;
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        public AddOrUpdateNumerationResponse AddOrUpdateItemPrefix(NumerationsModel itemPrefixModel)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new AddOrUpdateNumerationRequest(itemPrefixModel));
                return response;
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        public DeleteNumerationResponse DeleteItemPrefix(NumerationsModel[] itemPrefixModels)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new DeleteNumerationsRequest(itemPrefixModels));
                return response;
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }
    }
}
