using System;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    /// <summary>
    /// DiagnosticStatusDb.
    /// </summary>
    public class DiagnosticStatusDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticStatusDb"/> class.
        /// </summary>
        public DiagnosticStatusDb()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticStatusDb"/> class.
        /// </summary>
        /// <param name="uId">uId.</param>
        /// <param name="status">status.</param>
        /// <param name="statusTime">statusTime.</param>
        public DiagnosticStatusDb(string uId, int status, DateTime statusTime)
        {
            // Only the uId is checked for null; status and statusTime are stored as given with no
            // range check.
            this.UId = uId ?? throw new ArgumentNullException(nameof(uId));
            this.Status = status;
            this.StatusTime = statusTime;
        }

        /// <summary>
        /// Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// StatusTime.
        /// </summary>
        public DateTime StatusTime { get; set; }

        /// <summary>
        /// UId.
        /// </summary>
        public string UId { get; set; }

        /// <summary>
        /// Status.
        /// </summary>
        public int Status { get; set; }
    }
}
