using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Threading;
using NorriTro;

/// <summary>
/// Plays the phone: a UDP socket on 127.0.0.2 (or another loopback address) with the receiver's
/// port. Mono binds the receiver's socket with address reuse, so both can hold the port.
/// </summary>
sealed class Phone : IDisposable
{
    public readonly IPAddress address;
    readonly UdpClient socket = new UdpClient();
    readonly int port;

    public Phone(int port, string address = "127.0.0.2")
    {
        this.port = port;
        this.address = IPAddress.Parse(address);
        socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        socket.Client.Bind(new IPEndPoint(this.address, port));
        socket.Client.ReceiveTimeout = 1000;
    }

    public void send(params byte[] data)
    {
        socket.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));
    }

    /// <summary>The next datagram from the receiver, null when none comes within a second.</summary>
    public byte[] receive()
    {
        IPEndPoint from = null;
        try { return socket.Receive(ref from); } catch (SocketException) { return null; }
    }

    /// <summary>An inquiry (0x80) or its answer (0x81): name, then the keyword bytes XORed with mask.</summary>
    public static byte[] devInfo(byte command, byte device, string name, string keyword, byte mask)
    {
        byte[] n = Encoding.UTF8.GetBytes(name), k = Encoding.UTF8.GetBytes(keyword);
        byte[] data = new byte[4 + n.Length + k.Length];
        data[0] = command;
        data[1] = device;
        data[2] = (byte)n.Length;
        n.CopyTo(data, 3);
        data[3 + n.Length] = (byte)k.Length;
        for (int i = 0; i < k.Length; i++) data[4 + n.Length + i] = (byte)(k[i] ^ mask);
        return data;
    }

    /// <summary>A data packet: 0x00, CRC of the rest, first id, count, records.</summary>
    public static byte[] dataPacket(byte firstId, byte count, params byte[] records)
    {
        byte[] data = new byte[4 + records.Length];
        data[2] = firstId;
        data[3] = count;
        records.CopyTo(data, 4);
        data[1] = crc8(0, data, 2);
        return data;
    }

    /// <summary>CRC-8, polynomial 0x07, as the receiver checks keywords and packets.</summary>
    public static byte crc8(byte crc, byte[] data, int offset = 0)
    {
        for (int i = offset; i < data.Length; i++) {
            crc ^= data[i];
            for (int bit = 0; bit < 8; bit++) crc = (byte)((crc & 0x80) != 0 ? (crc << 1) ^ 0x07 : crc << 1);
        }
        return crc;
    }

    public static byte crc8(string text, byte crc = 0)
    {
        return crc8(crc, Encoding.UTF8.GetBytes(text));
    }

    public void Dispose()
    {
        socket.Close();
    }
}

/// <summary>
/// Records the receiver's calls, as MainWindow gets them, without a dispatcher.
/// </summary>
sealed class Recorder : NorriTroCommInterface
{
    readonly BlockingCollection<string> calls = new BlockingCollection<string>();
    public readonly BlockingCollection<Collection<NorriTroEvent>> events = new BlockingCollection<Collection<NorriTroEvent>>();

    public void clearItems() { calls.Add("clearItems"); }
    public bool onRecvDevInfo(string devName, int pathLength, IPAddress ipaddr, bool bFree, bool bAdd)
    {
        calls.Add($"devInfo {devName} {pathLength} {ipaddr} {bFree} {bAdd}");
        return true;
    }
    public void onDeviceConnected(IPAddress ipaddr, bool result) { calls.Add($"connected {ipaddr} {result}"); }
    public void onDeviceDisconnected(IPAddress ipaddr) { calls.Add($"disconnected {ipaddr}"); }
    public void onEventReceived(Collection<NorriTroEvent> e) { events.Add(e); }
    public void alert() { calls.Add("alert"); }
    public Dispatcher checkAccess() { return null; }

    /// <summary>The next call, null when none comes within a second.</summary>
    public string next()
    {
        string call;
        return calls.TryTake(out call, 1000) ? call : null;
    }
}
