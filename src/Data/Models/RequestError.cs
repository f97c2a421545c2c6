namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System.Linq;

    /// <summary>
    /// Indicates the error status of the failed request.
    /// </summary>
    public enum RequestError : short
    {
        /// <summary>
        /// The failed request was added to database and is awaiting sending.
        /// </summary>
        New,

        /// <summary>
        /// The failed request was already sent and its actual state is awaiting the issue resolution.
        /// </summary>
        Sent,

        /// <summary>
        /// The alarm was solved and is awaiting to be removed from database.
        /// </summary>
        Solved,

        NoError,
    }
}
