/*
 * Settings object for the FTPConnectionParameters section; its public setters let the values be
 * filled in, while consumers see only the read-only IFTPConnectionParametersConfig.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config
{
    [ConfigSection("FTPConnectionParameters")]
    public class FTPConnectionParametersConfig : IFTPConnectionParametersConfig
    {
        public string Url { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
    }
}
