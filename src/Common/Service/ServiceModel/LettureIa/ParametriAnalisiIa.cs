/*
 * Binds the JSON keys of an analysis's parameters to properties through DataMember names. Every
 * bound value is nullable or a reference type, so a key that is left out stays null and can be
 * told apart from false or 0. Dates stay text, and each filter is a plain string array.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Common.Service.ServiceModel.LettureIa {
    /// <summary>
    /// I parametri di un'analisi, tutti opzionali: ne basta uno a scelta.
    /// </summary>
    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ParametriAnalisiIa {
        /// <summary>
        /// Dal and Al are plain strings; this type does no date parsing or range check.
        /// </summary>
        [DataMember(Name = "dal")] public string Dal { get; set; }
        [DataMember(Name = "al")] public string Al { get; set; }
        [DataMember(Name = "per_tempo")] public string PerTempo { get; set; }
        [DataMember(Name = "per")] public string Per { get; set; }
        /// <summary>
        /// These filter arrays are null when their key is absent, which is not the same as an empty
        /// array.
        /// </summary>
        [DataMember(Name = "reparti")] public string[] Reparti { get; set; }
        [DataMember(Name = "categorie")] public string[] Categorie { get; set; }
        [DataMember(Name = "articoli")] public string[] Articoli { get; set; }
        [DataMember(Name = "magazzini")] public string[] Magazzini { get; set; }
        [DataMember(Name = "fornitori")] public string[] Fornitori { get; set; }
        [DataMember(Name = "costo")] public string Costo { get; set; }
        [DataMember(Name = "confronta_anno_prima")] public bool? ConfrontaAnnoPrima { get; set; }
        [DataMember(Name = "ordina")] public string Ordina { get; set; }
        [DataMember(Name = "massimo_righe")] public int? MassimoRighe { get; set; }
        [DataMember(Name = "testo")] public string Testo { get; set; }
        [DataMember(Name = "sotto_scorta")] public bool? SottoScorta { get; set; }
        [DataMember(Name = "negative")] public bool? Negative { get; set; }
        [DataMember(Name = "giorni")] public int? Giorni { get; set; }
        [DataMember(Name = "includi_scaduti")] public bool? IncludiScaduti { get; set; }
        [DataMember(Name = "giorni_consegna")] public int? GiorniConsegna { get; set; }
        [DataMember(Name = "giorni_sicurezza")] public int? GiorniSicurezza { get; set; }
        [DataMember(Name = "settimane_storico")] public int? SettimaneStorico { get; set; }
        [DataMember(Name = "correzione")] public int? Correzione { get; set; }
        [DataMember(Name = "escludi")] public string[] Escludi { get; set; }
        [DataMember(Name = "tipo")] public string Tipo { get; set; }
        [DataMember(Name = "sconto")] public int? Sconto { get; set; }
        [DataMember(Name = "margine_minimo")] public int? MargineMinimo { get; set; }
        [DataMember(Name = "quanti")] public int? Quanti { get; set; }
        [DataMember(Name = "sezioni")] public string[] Sezioni { get; set; }

		/// <summary>
		/// Not a DataMember, so it is never read from or written to the JSON keys. It stays false
		/// unless code sets it.
		/// </summary>
		public bool Esportazione { get; set; }
    }
}
