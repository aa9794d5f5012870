/*
 * Balance query. SaldoIaRequest has no fields. The response reports the Trovata, Abilitata and
 * Disponibile flags, the Saldo with its LimiteNegativo, and a Problema text beside the
 * ResponseModel status.
 */
using System;
using ServiceStack;

namespace Common.Service.ServiceModel.LettureIa
{
    [Serializable]
    public class SaldoIaRequest : IReturn<SaldoIaResponse>
    {
        public SaldoIaRequest() { }
    }

    [Serializable]
    public class SaldoIaResponse : Common.Service.ServiceHelper.ResponseModel
    {
        public bool Trovata { get; set; }
        public bool Abilitata { get; set; }
        public bool Disponibile { get; set; }
        public double Saldo { get; set; }
        public double LimiteNegativo { get; set; }
        public string Problema { get; set; }

        public SaldoIaResponse() : base(true) { }
        public SaldoIaResponse(Exception ex, int code) : base(ex, code) { }
    }
}
