/*
 * Sends the Avvisi requests to the server through the shared EncryptedClient and turns each reply
 * into either a result or a message for the caller. A call succeeds only when the response is
 * non-null, its Result is true and its Problema is null. Otherwise the caller gets the server's
 * Problema, or Labels.OperationFailed when that is blank. Exceptions are logged and reported by
 * their base exception message, except for the case that serverSenzaAvvisi picks out, which some
 * methods handle separately.
 */
using Common.Service.ServiceModel.Avvisi;
using NerpLabels._Labels;
using ServiceStack;
using System;

namespace Client.Services
{
    public partial class Service
    {
        /// <summary>
        /// Returns the response on success and null otherwise, with the reason in problema.
        /// problema stays null when the exception matches serverSenzaAvvisi, so a null result with
        /// a null problema is not reported as an error.
        /// </summary>
        public GetAvvisiResponse GetAvvisi(bool accesso, bool aggiorna, out string problema)
        {
            problema = null;
            try
            {
                var response = _service.EncryptedClient.Post(new GetAvvisiRequest { Accesso = accesso, Aggiorna = aggiorna });
                if (response != null && response.Result && response.Problema == null)
                {
                    return response;
                }
                problema = string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
                return null;
            }
            catch (Exception ex)
            {
                // Here the matched case is neither logged nor reported. SegnaAvvisiLetti,
                // GetImpostazioniAvvisi and SalvaImpostazioniAvvisi instead log it and return
                // Labels.AlertsServerNotUpdated.
                if (!serverSenzaAvvisi(ex))
                {
                    Common.Helper.Logger.Error(ex);
                    problema = ex.GetBaseException().Message;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns null on success and a message otherwise. It does not test serverSenzaAvvisi, so
        /// that case comes back as the raw base exception message.
        /// </summary>
        public string RimandaAvviso(TipoAvviso tipo, bool finoADomani)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new RimandaAvvisoRequest { Tipo = tipo, FinoADomani = finoADomani });
                if (response != null && response.Result && response.Problema == null) return null;
                return string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                return ex.GetBaseException().Message;
            }
        }

        public string SegnaAvvisiLetti(TipoAvviso[] tipi)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new SegnaAvvisiLettiRequest { Tipi = tipi });
                if (response != null && response.Result && response.Problema == null) return null;
                return string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                return serverSenzaAvvisi(ex) ? Labels.AlertsServerNotUpdated : ex.GetBaseException().Message;
            }
        }

        /// <summary>
        /// The reply is ignored and any exception is only logged, so the caller never learns
        /// whether the post succeeded.
        /// </summary>
        public void AvvisiMostrati(TipoAvviso[] tipi)
        {
            try
            {
                _service.EncryptedClient.Post(new AvvisiMostratiRequest { Tipi = tipi });
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
        }

        public ImpostazioniAvvisiResponse GetImpostazioniAvvisi(out string problema)
        {
            problema = null;
            try
            {
                var response = _service.EncryptedClient.Post(new GetImpostazioniAvvisiRequest());
                if (response != null && response.Result && response.Problema == null) return response;
                problema = string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
                return null;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                problema = serverSenzaAvvisi(ex) ? Labels.AlertsServerNotUpdated : ex.GetBaseException().Message;
                return null;
            }
        }

        public string SalvaImpostazioniAvvisi(ImpostazioniAvvisiModel impostazioni)
        {
            try
            {
                var response = _service.EncryptedClient.Post(new SalvaImpostazioniAvvisiRequest { Impostazioni = impostazioni });
                if (response != null && response.Result && response.Problema == null) return null;
                return string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                return serverSenzaAvvisi(ex) ? Labels.AlertsServerNotUpdated : ex.GetBaseException().Message;
            }
        }

        /// <summary>
        /// Searches three texts for the phrase "does not exist for this service", ignoring case:
        /// the outer message, the WebServiceException ErrorMessage (an empty piece when ex is
        /// another type) and the base exception message. A match in any one of them is enough.
        /// </summary>
        private static bool serverSenzaAvvisi(Exception ex)
        {
            var text = ex.Message + " " + (ex as WebServiceException)?.ErrorMessage + " " + ex.GetBaseException().Message;
            return text.IndexOf("does not exist for this service", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
