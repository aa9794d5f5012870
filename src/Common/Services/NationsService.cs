/*
 * Thin wrappers that post the Nation requests, plus the default numeration lookup, through the
 * shared EncryptedClient and return one field of each reply. Any exception is logged and replaced
 * by a default of null, 0 or false. That includes the NullReferenceException raised when a reply
 * is null and a field is read from it.
 */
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
                return _service.EncryptedClient.Post(new GetNationsRequest(nationFilter)).NationModels;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        /// A failed call returns 0, which the caller cannot tell apart from a filter that matches
        /// nothing.
        /// </summary>
        public int GetNationsCount(NationsFilter nationFilter)
        {
            try
            {
                return _service.EncryptedClient.Post(new GetNationsCountRequest(nationFilter)).Count;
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
                return _service.EncryptedClient.Post(new AddOrUpdateNationRequest(nationModel)).NationModel;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return null;
        }

        /// <summary>
        /// All models go in one DeleteNationsRequest. false means either the reply's Result was
        /// false or an exception occurred.
        /// </summary>
        public bool DeleteNation(NationModel[] nationModels)
        {
            try
            {
                return _service.EncryptedClient.Post(new DeleteNationsRequest(nationModels)).Result;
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
                // The whole reply is returned without checking its contents, and the second
                // constructor argument is always passed as true.
                return _service.EncryptedClient.Post(new GetDefaultNumerationDefaultRequest(numerationType, true));
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }

            return null;
        }
    }
}
