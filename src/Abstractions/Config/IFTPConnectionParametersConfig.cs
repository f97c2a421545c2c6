/*
 * Read-only FTP endpoint settings: server URL, login name, password and port number.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config
{
    public interface IFTPConnectionParametersConfig
    {
        string Url { get; }
        string Username { get; }
        string Password { get; }
        int Port { get; }
    }
}
