// Stands in for PUN classic's PingMono: no Photon server is reached from here, so only a loopback address answers, at once.
using System;
using System.Net;
using ExitGames.Client.Photon;

public class PingMono : PhotonPing
{
    public override bool StartPing(string ip)
    {
        string host = ip ?? string.Empty;
        int colon = host.LastIndexOf(':');
        if (colon > 0 && host.IndexOf(':') == colon)
        {
            host = host.Substring(0, colon);
        }
        host = host.Trim('[', ']');
        IPAddress address;
        Successful = string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
            || (IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address));
        GotResult = true;
        return true;
    }
}
