/*
 * Wraps the item variant service calls on the shared encrypted client: querying by filter,
 * counting, fetching one variant by id, saving, and deleting in a batch. Each method builds one
 * request object and posts it. On any exception it logs the error and returns null or 0 rather
 * than rethrowing, so callers never see the exception itself.
 */
using Common.Model;
using Common.Model.Filter;
using Common.Service.ServiceModel;
using ServiceStack;
using System;

namespace Client.Services
{
    public partial class Service
    {
        public GetItemVariantsResponse GetItemVariants(ItemVariantFilter filter)
        {
            try
            {
               return _service.EncryptedClient.Post(new GetItemVariantsRequest(filter));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        public int GetItemVariantCount(ItemVariantFilter filter)
        {
            try
            {
                // Reading Count on a null response throws inside the try, so that case also yields
                // 0.
                return _service.EncryptedClient.Post(new GetItemVariantCountRequest(filter)).Count;
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return 0;
        }

        public GetItemVariantResponse GetItemVariant(long listId)
        {
            try
            {
                return _service.EncryptedClient.Post(new GetItemVariantRequest(listId));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            // Null here means the call failed and the error was logged.
            return null;
        }

        /// <summary>
        /// Sends the same count request as GetItemVariantCount, so both give the same result for
        /// the same filter.
        /// </summary>
        public int GetVariantsCount(ItemVariantFilter filter)
        {
            try
            {
                return _service.EncryptedClient.Post(new GetItemVariantCountRequest(filter)).Count;
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return 0;
        }

        public AddOrUpdateItemVariantResponse AddOrUpdateItemVariant(ItemVariantModel model)
        {
            try
            {
                return _service.EncryptedClient.Post(new AddOrUpdateItemVariantRequest(model));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// All models go in one request, so the whole batch is sent as a single call.
        /// </summary>
        public DeleteItemVariantsResponse DeleteItemVariants(ItemVariantModel[] models)
        {
            try
            {
                return _service.EncryptedClient.Post(new DeleteItemVariantsRequest(models));
            }
            catch(Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

    }
}
