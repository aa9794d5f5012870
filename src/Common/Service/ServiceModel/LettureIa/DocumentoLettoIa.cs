using Common.Model;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Common.Service.ServiceModel.LettureIa {
    /// <summary>
    /// Il DDT preso da un file, cosi' come esce da chi lo legge: i campi di testata e
    /// le righe, senza riferimenti al database.
    /// </summary>
    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class DocumentoLettoIa {
        [DataMember(Name ="tipo_documento")] public string TipoDocumento { get; set; }

        [DataMember(Name ="motivo_tipo")] public string MotivoTipo { get; set; }
        [DataMember(Name ="fornitore")] public FornitoreLettoIa Fornitore { get; set; }
        [DataMember(Name ="numero_documento")] public string NumeroDocumento { get; set; }
        /// <summary>
        /// Kept as text, not as a DateTime, so whatever format was read arrives unchanged; this
        /// type does no parsing.
        /// </summary>
        [DataMember(Name ="data_documento")] public string DataDocumento { get; set; }
        [DataMember(Name ="ddt_richiamati")] public List<DdtRichiamatoIa> DdtRichiamati { get; set; }
        [DataMember(Name ="righe")] public List<RigaLettaIa> Righe { get; set; }
        [DataMember(Name ="riepilogo_iva")] public List<VoceIvaLettaIa> RiepilogoIva { get; set; }
        /// <summary>
        /// The three totals are nullable, so a total that was not read stays null instead of
        /// reading as 0. They are not checked here against the rows or the VAT summary.
        /// </summary>
        [DataMember(Name ="imponibile_totale")] public double? ImponibileTotale { get; set; }
        [DataMember(Name ="iva_totale")] public double? IvaTotale { get; set; }
        [DataMember(Name ="totale_documento")] public double? TotaleDocumento { get; set; }
        /// <summary>
        /// Header doubts are kept apart from each row's own Dubbi list. None of the lists has an
        /// initializer, so a list that is never set stays null rather than empty.
        /// </summary>
        [DataMember(Name ="dubbi_testata")] public List<string> DubbiTestata { get; set; }
        [DataMember(Name ="avvisi")] public List<string> Avvisi { get; set; }
        [DataMember(Name ="note_lettura")] public string NoteLettura { get; set; }
    }

    /// <summary>
    /// The supplier only as it was read, with name and VAT number and no database reference.
    /// </summary>
    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class FornitoreLettoIa {
        [DataMember(Name ="ragione_sociale")] public string RagioneSociale { get; set; }
        [DataMember(Name ="partita_iva")] public string PartitaIva { get; set; }
    }

    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class DdtRichiamatoIa {
        [DataMember(Name ="numero")] public string Numero { get; set; }
        [DataMember(Name ="data")] public string Data { get; set; }
    }

    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class VoceIvaLettaIa {
        /// <summary>
        /// Unlike the header and row amounts, these three are plain doubles, so a value left unset
        /// stays 0 and cannot be told apart from a real zero rate or amount.
        /// </summary>
        [DataMember(Name ="aliquota")] public double Aliquota { get; set; }
        [DataMember(Name ="imponibile")] public double Imponibile { get; set; }
        [DataMember(Name ="imposta")] public double Imposta { get; set; }
    }

    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class RigaLettaIa {
        [DataMember(Name ="tipo_riga")] public string TipoRiga { get; set; }

        [DataMember(Name ="codice_fornitore")] public string CodiceFornitore { get; set; }
        [DataMember(Name ="ean")] public string Ean { get; set; }
        [DataMember(Name ="descrizione")] public string Descrizione { get; set; }
        [DataMember(Name ="quantita")] public double? Quantita { get; set; }
        [DataMember(Name ="unita_misura")] public string UnitaMisura { get; set; }
        [DataMember(Name ="prezzo_unitario")] public double? PrezzoUnitario { get; set; }
        /// <summary>
        /// Discounts are kept as the text read, not as a number.
        /// </summary>
        [DataMember(Name ="sconti")] public string Sconti { get; set; }
        [DataMember(Name ="importo")] public double? Importo { get; set; }
        [DataMember(Name ="aliquota_iva")] public double? AliquotaIva { get; set; }
        [DataMember(Name ="lotto")] public string Lotto { get; set; }
        [DataMember(Name ="scadenza")] public string Scadenza { get; set; }
        [DataMember(Name ="dubbi")] public List<string> Dubbi { get; set; }

        /// <summary>
        /// A single reason string that sits beside the Dubbi list of the same row.
        /// </summary>
        [DataMember(Name ="motivo_dubbio")] public string MotivoDubbio { get; set; }
    }
}
