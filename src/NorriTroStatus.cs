/*
 * Network lifecycle states; a default NorriTroStatus is CloseNetwork, the first declared value
 * (0).
 */
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Windows.Threading;

using System.Windows;
using System.Windows.Controls;


namespace NorriTro
{
    public enum NorriTroStatus { CloseNetwork, OpenNetwork, InquireDevice, ConnectDevice }
}
