/*
 * Callback contract through which a communication component reports device discovery, connection
 * results, disconnects and batches of received events, with devices identified by IPAddress
 * throughout.
 */
using System.Net;
using NorriTro;
using System.Collections.ObjectModel;
using System.Windows.Threading;
namespace NorriTro
{
    public interface NorriTroCommInterface
    {
        void clearItems();
        bool onRecvDevInfo(string devName, int pathLength, IPAddress ipaddr, bool bFree, bool bAdd);
        void onDeviceConnected(IPAddress ipaddr, bool result);
        void onDeviceDisconnected(IPAddress ipaddr);
        void onEventReceived(Collection<NorriTroEvent> events);
        void alert();

        /// <summary>
        /// Returns a WPF Dispatcher, not a bool as the name suggests.
        /// </summary>
        Dispatcher checkAccess();
    }
}
