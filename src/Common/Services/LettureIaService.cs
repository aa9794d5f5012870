/*
 * Posts the LettureIa and assistant requests to the server and reduces each reply to a result plus
 * a problema message. Lookups go through the shared EncryptedClient. When that client is a
 * JsonServiceClient, ChiediAssistenteIa, EsportaAnalisiIa and PreparaPropostaIa instead post
 * through a short-lived JsonServiceClient with longer timeouts, reusing the main client's base URI
 * and cookie container. Every exception is logged and turned into a message by motivoIa. Each
 * method applies its own rule for what counts as a successful reply.
 */
using Common.Service.ServiceModel.LettureIa;
using NerpLabels._Labels;
using ServiceStack;
using System;

namespace Client.Services
{
    public partial class Service
    {
        public LetturaIaModel[] GetLettureIa(DateTime? dal, DateTime? al, string contesto, out string problema)
        {
            problema = null;
            try
            {
                var response = _service.EncryptedClient.Post(new GetLettureIaRequest
                {
                    Dal = dal,
                    Al = al,
                    Contesto = contesto,
                });
                // A reply counts as successful when Result is true or Letture is present, even if
                // Problema is set. A null Letture then becomes an empty array, so null is returned
                // only on failure.
                if (response != null && (response.Result || response.Letture != null)) return response.Letture ?? new LetturaIaModel[0];
                problema = string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
                return null;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                problema = motivoIa(ex);
                return null;
            }
        }

        /// <summary>
        /// An exception is not returned as null. It becomes a response built from it, with Esito
        /// false and Motivo taken from motivoIa.
        /// </summary>
        public ChiediAssistenteIaResponse ChiediAssistenteIa(ChiediAssistenteIaRequest request)
        {
            try
            {
                // Sharing the CookieContainer lets the dedicated client send the same cookies as
                // the main one. The six-minute timeouts apply to this call only, and the client is
                // disposed once the reply arrives. When EncryptedClient is another type, its own
                // timeouts apply.
                if (_service.EncryptedClient is JsonServiceClient client)
                {
                    using (var iaClient = new JsonServiceClient(client.BaseUri)
                    {
                        CookieContainer = client.CookieContainer,
                        Timeout = TimeSpan.FromMinutes(6),
                        ReadWriteTimeout = TimeSpan.FromMinutes(6)
                    })
                    {
                        return iaClient.Post(request);
                    }
                }
                return _service.EncryptedClient.Post(request);
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                return new ChiediAssistenteIaResponse(ex, 0) { Esito = false, Motivo = motivoIa(ex) };
            }
        }

        public TabellaIa[] EsportaAnalisiIa(AnalisiIaModel[] analisi, out string problema)
        {
            problema = null;
            try
            {
                var request = new EsportaAnalisiIaRequest { Analisi = analisi };
                EsportaAnalisiIaResponse response;
                // Same dedicated-client path as ChiediAssistenteIa, but with three-minute
                // timeouts.
                if (_service.EncryptedClient is JsonServiceClient client)
                {
                    using (var iaClient = new JsonServiceClient(client.BaseUri)
                    {
                        CookieContainer = client.CookieContainer,
                        Timeout = TimeSpan.FromMinutes(3),
                        ReadWriteTimeout = TimeSpan.FromMinutes(3)
                    })
                    {
                        response = iaClient.Post(request);
                    }
                }
                else
                {
                    response = _service.EncryptedClient.Post(request);
                }
                // Result is not checked here: a reply with Tabelle and no Problema is enough.
                if (response != null && response.Tabelle != null && response.Problema == null)
                {
                    return response.Tabelle;
                }
                problema = string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
                return null;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                problema = motivoIa(ex);
                return null;
            }
        }
        public DomandaAssistenteIaModel[] GetDomandeAssistenteIa(DateTime? dal, DateTime? al, out string problema)
        {
            problema = null;
            try
            {
                var response = _service.EncryptedClient.Post(new GetDomandeAssistenteIaRequest { Dal = dal, Al = al });
                // Same rule as GetLettureIa: Result true or Domande present counts as success, and
                // a missing Domande becomes an empty array.
                if (response != null && (response.Result || response.Domande != null)) return response.Domande ?? new DomandaAssistenteIaModel[0];
                problema = string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
                return null;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                problema = motivoIa(ex);
                return null;
            }
        }

        public PreparaPropostaIaResponse PreparaPropostaIa(AnalisiIaModel analisi, out string problema)
        {
            problema = null;
            try
            {
                var request = new PreparaPropostaIaRequest { Analisi = analisi };
                PreparaPropostaIaResponse response;
                if (_service.EncryptedClient is JsonServiceClient client)
                {
                    using (var iaClient = new JsonServiceClient(client.BaseUri)
                    {
                        CookieContainer = client.CookieContainer,
                        Timeout = TimeSpan.FromMinutes(3),
                        ReadWriteTimeout = TimeSpan.FromMinutes(3)
                    })
                    {
                        response = iaClient.Post(request);
                    }
                }
                else
                {
                    response = _service.EncryptedClient.Post(request);
                }
                // Besides Result true and no Problema, at least one of Ordini or Promozione must
                // be present. A reply with neither and a blank Problema is reported as
                // Labels.OperationFailed.
                if (response != null && response.Result && response.Problema == null && (response.Ordini != null || response.Promozione != null))
                {
                    return response;
                }
                problema = string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
                return null;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                problema = motivoIa(ex);
                return null;
            }
        }
        public DettaglioDomandaAssistenteIa[] GetDettagliDomandeAssistenteIa(Guid[] ids, out string problema)
        {
            problema = null;
            try
            {
                var response = _service.EncryptedClient.Post(new GetDettagliDomandeAssistenteIaRequest { OperationIds = ids });
                if (response != null && response.Result && response.Problema == null)
                {
                    // Unlike GetLettureIa, success here needs Result true and no Problema. A null
                    // Dettagli is still returned as an empty array.
                    return response.Dettagli ?? new DettaglioDomandaAssistenteIa[0];
                }
                problema = string.IsNullOrWhiteSpace(response?.Problema) ? Labels.OperationFailed : response.Problema;
                return null;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
                problema = motivoIa(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the same three-part text as serverSenzaAvvisi and returns
        /// Labels.IaServerNotUpdated when it contains the phrase; any other exception is reported
        /// by its base message. For example, a WebServiceException whose ErrorMessage holds the
        /// phrase while its Message does not still yields Labels.IaServerNotUpdated.
        /// </summary>
        private static string motivoIa(Exception ex)
        {
            var text = ex.Message + " " + (ex as WebServiceException)?.ErrorMessage + " " + ex.GetBaseException().Message;
            if (text.IndexOf("does not exist for this service", StringComparison.OrdinalIgnoreCase) >= 0) return Labels.IaServerNotUpdated;
            return ex.GetBaseException().Message;
        }
    }
}
