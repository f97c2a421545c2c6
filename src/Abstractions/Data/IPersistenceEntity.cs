namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data
{
    /// <summary>
    /// Marks the entities the repositories store.
    /// </summary>
    public interface IPersistenceEntity
    {
    }
}
