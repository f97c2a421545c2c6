/*
 * Read-only shape of one command response parameter: a string key, a byte array value, and its
 * owning response as CommandResponseFK and as a navigation.
 */
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data.Models
{
    public interface ICommandResponseParameterDb
    {
        public int Id { get; }
        public string Key { get; }
        public byte[] Value { get; }
        public int CommandResponseFK { get; }
        public CommandResponseDb CommandResponse { get; }
    }
}
