/*
 * Plain data holder with three settable string properties, each null until assigned.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks.Models
{
    public class AlarmFields
    {
        public string associatedAsset { get; set; }
        public string description { get; set; }
        public string oidName { get; set; }
    }
}
