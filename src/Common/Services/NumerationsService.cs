/*
 * Each method, despite its ItemPrefix name, posts a Numerations request through the shared
 * EncryptedClient and hands back the whole reply unchecked. An exception is logged and turned into
 * a null return. So null means the call itself failed, while any non-null reply is left to the
 * caller to inspect.
 */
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
                return _service.EncryptedClient.Post(new GetNumerationsRequest(filter));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Null here, unlike the 0 returned by GetNationsCount, shows that the count could not be
        /// read.
        /// </summary>
        public GetNumerationsCountResponse GetItemPrefixCount(NumerationsFilter filter)
        {
            try
            {
                return _service.EncryptedClient.Post(new GetNumerationsCountRequest(filter));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        public AddOrUpdateNumerationResponse AddOrUpdateItemPrefix(NumerationsModel numerationsModel)
        {
            try
            {
                return _service.EncryptedClient.Post(new AddOrUpdateNumerationRequest(numerationsModel));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// All given models go in one DeleteNumerationsRequest, and the reply is returned as is.
        /// </summary>
        public DeleteNumerationResponse DeleteItemPrefix(NumerationsModel[] numerationsModels)
        {
            try
            {
                return _service.EncryptedClient.Post(new DeleteNumerationsRequest(numerationsModels));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }
    }
}
