using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Common.Service.ServiceModel.LettureIa {
    /// <summary>
    /// I parametri della scrittura di un file che l'assistente esegue a voce.
    /// </summary>
    [Serializable]
    [DataContract]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ParametriFileIa {
        [DataMember(Name ="nome")] public string Nome { get; set; }
        [DataMember(Name ="formato")] public string Formato { get; set; }
        [DataMember(Name ="analisi")] public int[] Analisi { get; set; }
        [DataMember(Name ="colonne")] public string[] Colonne { get; set; }
        [DataMember(Name ="testo")] public string Testo { get; set; }
    }
}
