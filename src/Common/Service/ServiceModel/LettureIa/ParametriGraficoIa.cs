/*
 * Binds the JSON keys of a chart request to properties. Analisi and MassimoPunti are nullable, so
 * an absent key stays null. Valori takes several entries, while Etichette takes only one string.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Common.Service.ServiceModel.LettureIa {
    /// <summary>
    /// I parametri della costruzione di un grafico sulla base di un'analisi.
    /// </summary>
    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ParametriGraficoIa {
        [DataMember(Name ="analisi")] public int? Analisi { get; set; }
        [DataMember(Name ="tipo")] public string Tipo { get; set; }
        [DataMember(Name ="etichette")] public string Etichette { get; set; }
        [DataMember(Name ="valori")] public string[] Valori { get; set; }
        [DataMember(Name ="titolo")] public string Titolo { get; set; }
        [DataMember(Name ="massimo_punti")] public int? MassimoPunti { get; set; }
    }
}
