/*
 * Summary totals of fidelity point ledger entries, with the remaining balance derived from them
 * and not stored.
 */
using Common.Model;
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.PointFidelityLeadgerEntry {
	[Serializable]
    public class GetSummaryPointFidelityLegerEntryResponse : ResponseModel {
        public int TotalPointFidelityLeadgerEntry { get; set; }
        public double TotalPoint { get; set; }
        public double TotalPositiveAdjust { get; set; }
        public double TotalNegativeAdjust { get; set; }
        public double TotalCollected { get; set; }
        public double TotalConsuming { get; set; }
        public double TotalExpired { get; set; }
        /// <summary>
        /// Computed on each read. For example, adjustments +5 and −2, collected 100, consumed 30
        /// and expired 10 give 5 + 100 − 2 − 30 − 10 = 63. TotalPoint plays no part in it.
        /// </summary>
        public double TotalRemains {
            get {
                return TotalPositiveAdjust + TotalCollected - TotalNegativeAdjust - TotalConsuming - TotalExpired;
            }
        }

        public GetSummaryPointFidelityLegerEntryResponse() : base(true) { }

        public GetSummaryPointFidelityLegerEntryResponse(Exception ex, int code) : base(ex, code) { }
    }
}
