/*
 * ServiceStack DTOs for the notice centre: reading notices, postponing one, marking types as read
 * or shown, and reading or saving the generator settings. Each response derives from
 * ResponseModel. The parameterless constructor passes true to ResponseModel, and the second
 * overload forwards an exception and a code. Problema is a separate text field alongside that
 * status.
 */
using System;
using ServiceStack;

namespace Common.Service.ServiceModel.Avvisi
{
    /// <summary>Legge gli avvisi.</summary>
    [Serializable]
    public class GetAvvisiRequest : IReturn<GetAvvisiResponse>
    {
        public bool Accesso { get; set; }
        public bool Aggiorna { get; set; }
    }

    [Serializable]
    public class GetAvvisiResponse : Common.Service.ServiceHelper.ResponseModel
    {
        public AvvisoModel[] Avvisi { get; set; }
        public bool Attivi { get; set; }
        /// <summary>
        /// Calcolati is not nullable, so a response built without setting it reports
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Calcolati { get; set; }
        public string Problema { get; set; }

        public GetAvvisiResponse() : base(true) { }
        public GetAvvisiResponse(Exception ex, int code) : base(ex, code) { }
    }

    /// <summary>Rimanda un avviso.</summary>
    [Serializable]
    public class RimandaAvvisoRequest : IReturn<AvvisiResponse>
    {
        public TipoAvviso Tipo { get; set; }
        public bool FinoADomani { get; set; }
    }

    [Serializable]
    public class SegnaAvvisiLettiRequest : IReturn<AvvisiResponse>
    {
        /// <summary>
        /// Tipi is an array, so one call can cover several notice types at once.
        /// </summary>
        public TipoAvviso[] Tipi { get; set; }
    }

    [Serializable]
    public class AvvisiMostratiRequest : IReturn<AvvisiResponse>
    {
        public TipoAvviso[] Tipi { get; set; }
    }

    /// <summary>
    /// This request carries no fields; its type alone selects the operation.
    /// </summary>
    [Serializable]
    public class GetImpostazioniAvvisiRequest : IReturn<ImpostazioniAvvisiResponse> { }

    [Serializable]
    public class SalvaImpostazioniAvvisiRequest : IReturn<ImpostazioniAvvisiResponse>
    {
        public ImpostazioniAvvisiModel Impostazioni { get; set; }
    }

    [Serializable]
    public class ImpostazioniAvvisiResponse : Common.Service.ServiceHelper.ResponseModel
    {
        public ImpostazioniAvvisiModel Impostazioni { get; set; }
        public bool Disponibili { get; set; }
        public string Problema { get; set; }

        public ImpostazioniAvvisiResponse() : base(true) { }
        public ImpostazioniAvvisiResponse(Exception ex, int code) : base(ex, code) { }
    }

    [Serializable]
    public class AvvisiResponse : Common.Service.ServiceHelper.ResponseModel
    {
        public string Problema { get; set; }

        public AvvisiResponse() : base(true) { }
        public AvvisiResponse(Exception ex, int code) : base(ex, code) { }
    }
}
