/*
 * Reply to GetDettagliDomandeAssistenteIaRequest, holding DettaglioDomandaAssistenteIa entries and
 * a Problema text. Its constructors pass either true or an exception and a code to ResponseModel.
 */
using System;
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.LettureIa
{
    [Serializable]
    public class GetDettagliDomandeAssistenteIaResponse : ResponseModel
    {
        public DettaglioDomandaAssistenteIa[] Dettagli { get; set; }
        public string Problema { get; set; }

        public GetDettagliDomandeAssistenteIaResponse() : base(true) { }
        public GetDettagliDomandeAssistenteIaResponse(Exception ex, int code) : base(ex, code) { }
    }
}
