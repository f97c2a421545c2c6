/*
 * Settings object for the TaskBaseConnectionParameters section; Port here is a string, unlike the
 * int Port of the FTP and SNMP settings, so it needs parsing before any numeric use.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("TaskBaseConnectionParameters")]
    public class TaskBaseConnectionParametersConfig : ITaskBaseConnectionParametersConfig
    {
        public string Address { get; set; }
        public string Port { get; set; }
        public string Community { get; set; }
    }
}
