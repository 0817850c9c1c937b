/*
 * Wraps a status lookup's request and response and derives typed values from the response. Status,
 * Pixs and TransactionId read the response directly, so they need one; Amount, CreatedIn and
 * ExpirationDate return zero or default(DateTime) when the response or its nested object is
 * absent. Success also needs status Completed.
 */
using Pix.Sdk.Report.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Services.Response;
using Pix.Sdk.Services.Structure;
using Pix.Sdk.Services.Types;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Pix.Sdk.Report
{
    public sealed class CheckStatusPixReport : BasePixReport,IPixReport
    {
        private CheckStatusPixRequest request;
        private CheckStatusPixResponse response;

        public CheckStatusPixReport(CheckStatusPixRequest request, CheckStatusPixResponse response)
        {
            this.request = request;
            this.response = response;
        }
        
        public StatusType Status => response.Status;
        public List<PixStructure> Pixs => response.Pixs;
        public override string TransactionId => response.TransactionId;

        public decimal Amount
        {
            get
            {
                // Origin is parsed with the invariant culture, so "10.50" gives 10.50 whatever the
                // machine locale.
                if (response != null && response.Amount != null)
                    return decimal.Parse(response.Amount.Origin, CultureInfo.InvariantCulture);

                return decimal.Zero;
            }
        }

        public DateTime CreatedIn
        {
            get
            {
                if (response != null && response.Calendar != null)
                    return DateTime.Parse(response.Calendar.CreatedIn);

                return default(DateTime);
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                // Expiration is added as seconds to the creation time: an Expiration of 3600 puts
                // ExpirationDate one hour after CreatedIn.
                if (response != null && response.Calendar != null)
                    return DateTime.Parse(response.Calendar.CreatedIn).AddSeconds(response.Calendar.Expiration);

                return default(DateTime);
            }
        }

        /// <summary>
        /// With no Calendar, ExpirationDate is default(DateTime), so IsExpired then depends only on
        /// WasSuccessful.
        /// </summary>
        public bool IsExpired => response != null && DateTime.Now > ExpirationDate && !WasSuccessful;

        public override bool WasSuccessful => base.WasSuccessful && Status == StatusType.Completed;
    }
}
