/*
 * Response carrying a count. The base constructor receives whether a count was given.
 */
using Common.Service.ServiceHelper;
using System;

namespace Common.Service.ServiceModel.PointFidelityLeadgerEntry {
	[Serializable]
    public class GetPointFidelityLeadgerEntryCountResponse : ResponseModel {
        public int Count { get; set; }

        public GetPointFidelityLeadgerEntryCountResponse(int? count) : base(count.HasValue) {
            // A null count becomes Count 0 with false passed to the base.
            Count = count ?? 0;
        }

        public GetPointFidelityLeadgerEntryCountResponse(Exception ex, int code) : base(ex, code) {

        }
    }
}
