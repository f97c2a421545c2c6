namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models
{
    using System.Collections.Generic;
    using Braroro.Elvovia.TC.Libs.DataModels;

    /// <summary>
    /// CommandResponseDb.
    /// </summary>
    public class CommandResponseDb : Abstractions.Data.IPersistenceEntity
    {
        /// <summary>
        /// Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Uid.
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// ResponseStatus.
        /// </summary>
        public ResponseStatusType ResponseStatusType { get; set; }

        /// <summary>
        /// Message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Parameters.
        /// </summary>
        public ICollection<CommandResponseParameterDb> CommandResponseParameters { get; set; }
    }
}
