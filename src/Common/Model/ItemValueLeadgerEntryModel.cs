/*
 * Serializable ledger entry holding an ID, its ItemValueLeadgerEntryType kind and a double value.
 */
using System;
using Common.Enum;

namespace Common.Model
{
    [Serializable]
    public class ItemValueLeadgerEntryModel
    {
        public long ID { get; set; }

        public ItemValueLeadgerEntryType Type { get; set; }

        public double Value { get; set; }
    }
}
