/*
 * A serializable record pairing an ID and a NumerationType with a string Prefix.
 */
using System;
using Common.Enum;

namespace Common.Model
{
    [Serializable]
    public class NumerationsModel
    {
        public long ID { get; set; }

        public NumerationType NumerationType { get; set; }

        public string Prefix { get; set; }
    }
}
