using System.Collections.ObjectModel;
using System.Net;
using System.Threading;
using NorriTro;
using Xunit;

/// <summary>
/// The receiver's UDP protocol, as MainWindow drives NorriTroComm, against a phone on loopback.
/// Each test has a port of its own.
/// </summary>
public class CommTests
{
    /// <summary>
    /// An inquiry's mask is the CRC of the keyword seeded with its own CRC; the free form does the
    /// same over "free@kw".
    /// </summary>
    static readonly byte keywordMask = Phone.crc8("kw", Phone.crc8("kw"));
    static readonly byte freeMask = Phone.crc8("free@kw", Phone.crc8("free@kw"));

    static NorriTroComm open(Recorder recorder, int port)
    {
        NorriTroComm comm = new NorriTroComm(recorder);
        Assert.True(comm.openNetwork("pc", "kw", port), comm.getErrorString());
        return comm;
    }

    static void connect(NorriTroComm comm, Recorder recorder, Phone phone)
    {
        Assert.True(comm.connectDevice(phone.address));
        // 0x82 asks the phone to connect; 0x83 with status 0x00 is its acceptance.
        Assert.Equal(new byte[] { 0x82 }, phone.receive());
        phone.send(0x83, 0x00);
        Assert.Equal("connected 127.0.0.2 True", recorder.next());
    }

    [Fact]
    public void openListsPhonesWithTheKeywordOrItsFreeForm()
    {
        Recorder recorder = new Recorder();
        NorriTroComm comm = open(recorder, 9811);
        using (Phone phone = new Phone(9811)) {
            // the answer carries the receiver's keyword, masked with its first CRC
            phone.send(Phone.devInfo(0x80, 0x01, "phone", "kw", keywordMask));
            Assert.Equal(Phone.devInfo(0x81, 0x00, "pc", "kw", Phone.crc8("kw")), phone.receive());
            Assert.Equal("devInfo phone 2 127.0.0.2 False True", recorder.next());

            // A different keyword under the same mask gets neither an answer nor an entry.
            phone.send(Phone.devInfo(0x80, 0x01, "phone", "kx", keywordMask));
            Assert.Null(phone.receive());
            Assert.Null(recorder.next());

            // The free-form mask is accepted too, and the entry's fourth field records that form.
            phone.send(Phone.devInfo(0x80, 0x01, "phone", "kw", freeMask));
            Assert.NotNull(phone.receive());
            Assert.Equal("devInfo phone 2 127.0.0.2 True True", recorder.next());

            // a phone leaving: no answer, and its entry removed
            phone.send(Phone.devInfo(0x80, 0xff, "phone", "kw", keywordMask));
            Assert.Equal("devInfo phone 2 127.0.0.2 False False", recorder.next());
            Assert.Null(phone.receive());

            // an answer to the receiver's inquiry is masked with the keyword's first CRC
            phone.send(Phone.devInfo(0x81, 0x01, "phone", "kw", Phone.crc8("kw")));
            Assert.Equal("devInfo phone 2 127.0.0.2 False True", recorder.next());

            // a port change from anywhere but the receiver itself is ignored
            phone.send(0xfe);
            // Still answered on the same port, so the 0xfe did not move the socket.
            phone.send(Phone.devInfo(0x80, 0x01, "phone", "kw", keywordMask));
            Assert.NotNull(phone.receive());
            Assert.Equal("devInfo phone 2 127.0.0.2 False True", recorder.next());
        }
        comm.closeNetwork();
    }

    [Fact]
    public void connectFollowsThePhonesAnswer()
    {
        Recorder recorder = new Recorder();
        NorriTroComm comm = open(recorder, 9812);
        using (Phone phone = new Phone(9812))
        using (Phone other = new Phone(9812, "127.0.0.3")) {
            connect(comm, recorder, phone);
            Assert.Equal(NorriTroStatus.ConnectDevice, comm.getCurrentStatus());

            // connecting another phone leaves the first, and a refusal leaves the network open
            Assert.True(comm.connectDevice(other.address));
            // The first phone is told 0x84 before the second is asked.
            Assert.Equal(new byte[] { 0x84 }, phone.receive());
            Assert.Equal(new byte[] { 0x82 }, other.receive());
            // Status 0x01 refuses, which records False and drops back to OpenNetwork.
            other.send(0x83, 0x01);
            Assert.Equal("connected 127.0.0.3 False", recorder.next());
            Assert.Equal(NorriTroStatus.OpenNetwork, comm.getCurrentStatus());
        }
        comm.closeNetwork();
    }

    [Fact]
    public void dataPacketsAreDeliveredOnceAndAcknowledged()
    {
        Recorder recorder = new Recorder();
        NorriTroComm comm = open(recorder, 9813);
        Collection<NorriTroEvent> events;
        using (Phone phone = new Phone(9813)) {
            connect(comm, recorder, phone);
            // Two records: tag 10 with one finger and a float delay of 0, then tag 1.
            byte[] tapAndClick = { 10, 1, 0, 0, 0, 0, 1 };
            phone.send(Phone.dataPacket(0, 2, tapAndClick));
            Assert.True(recorder.events.TryTake(out events, 1000));
            Assert.IsType<NorriTroEventDownUp>(events[0]);
            Assert.Equal(NorriTroEvent.LButtonDown, events[1].type);
            // The acknowledgement is 0x01, a sequence byte, and status 0x00.
            Assert.Equal(new byte[] { 0x01, 1, 0x00 }, phone.receive());

            // the same events again are not delivered twice; only the new third one is
            phone.send(Phone.dataPacket(0, 2, tapAndClick));
            // Three events from the start; the first two were already delivered and are skipped.
            phone.send(Phone.dataPacket(0, 3, 10, 1, 0, 0, 0, 0, 1, 0));
            Assert.True(recorder.events.TryTake(out events, 1000));
            Assert.Equal(NorriTroEvent.LButtonUp, Assert.Single(events).type);
            Assert.Equal(new byte[] { 0x01, 2, 0x00 }, phone.receive());

            byte[] broken = Phone.dataPacket(3, 1, 0);
            broken[1] ^= 0xff;
            phone.send(broken);
            // A packet with byte 1 flipped is answered 0x81, echoing that byte.
            Assert.Equal(new byte[] { 0x01, broken[1], 0x81 }, phone.receive());

            byte[] unknown = Phone.dataPacket(3, 1, 0x20);
            phone.send(unknown);
            // An unknown event tag is answered 0x82, and neither error delivers events.
            Assert.Equal(new byte[] { 0x01, unknown[1], 0x82 }, phone.receive());
            Assert.False(recorder.events.TryTake(out events, 300));
        }
        comm.closeNetwork();
    }

    [Fact]
    public void disconnectAndReconnect()
    {
        Recorder recorder = new Recorder();
        NorriTroComm comm = open(recorder, 9814);
        using (Phone phone = new Phone(9814))
        using (Phone other = new Phone(9814, "127.0.0.3")) {
            connect(comm, recorder, phone);
            Assert.True(comm.disconnectDevice(phone.address));
            Assert.Equal(new byte[] { 0x84 }, phone.receive());
            Assert.Equal("disconnected 127.0.0.2", recorder.next());

            connect(comm, recorder, phone);
            // The phone's own 0x84 ends the connection the same way as disconnectDevice.
            phone.send(0x84);
            Assert.Equal("disconnected 127.0.0.2", recorder.next());
            Assert.Equal(NorriTroStatus.OpenNetwork, comm.getCurrentStatus());

            // 0x85 is the phone asking to connect; the receiver accepts with 0x83 0x00.
            phone.send(0x85);
            Assert.Equal(new byte[] { 0x83, 0x00 }, phone.receive());
            Assert.Equal("connected 127.0.0.2 True", recorder.next());
            Assert.Equal(NorriTroStatus.ConnectDevice, comm.getCurrentStatus());

            other.send(0x85);
            // While one phone is connected, another is refused with 0x80 and nothing is recorded.
            Assert.Equal(new byte[] { 0x83, 0x80 }, other.receive());
            Assert.Null(recorder.next());
        }
        comm.closeNetwork();
    }

    [Fact]
    public void reopenMovesToTheNewPortAndCloseStopsAnswering()
    {
        Recorder recorder = new Recorder();
        NorriTroComm comm = open(recorder, 9815);
        // closed and opened again at once, while the receive thread still answers inquiries
        using (Phone phone = new Phone(9815)) {
            // Twenty queued inquiries keep the receive thread busy across the close and reopen.
            for (int i = 0; i < 20; i++) phone.send(Phone.devInfo(0x80, 0x01, "phone", "kw", keywordMask));
            Assert.True(comm.closeNetwork());
            Assert.True(comm.openNetwork("pc", "kw", 9815), comm.getErrorString());
        }
        string call;
        // Entries answered before the close may arrive first; the clear must follow them.
        do call = recorder.next(); while (call != null && call.StartsWith("devInfo"));
        Assert.Equal("clearItems", call);
        Assert.True(comm.openNetwork("pc", "kw", 9816), comm.getErrorString());
        Assert.Equal("clearItems", recorder.next());
        // A pause before the first send on the new port.
        Thread.Sleep(200);
        using (Phone phone = new Phone(9816)) {
            phone.send(Phone.devInfo(0x80, 0x01, "phone", "kw", keywordMask));
            Assert.NotNull(phone.receive());
            Assert.Equal("devInfo phone 2 127.0.0.2 False True", recorder.next());

            Assert.True(comm.closeNetwork());
            Assert.Equal(NorriTroStatus.CloseNetwork, comm.getCurrentStatus());
            Assert.Equal("clearItems", recorder.next());
            phone.send(Phone.devInfo(0x80, 0x01, "phone", "kw", keywordMask));
            Assert.Null(phone.receive());
        }
    }

    [Fact]
    public void reopenToAPortThatCannotBeBoundAlertsAndClosesTheNetwork()
    {
        Recorder recorder = new Recorder();
        NorriTroComm comm = open(recorder, 9817);
        // the receive thread may fail the bind before openNetwork reads its own send's result
        comm.openNetwork("pc", "kw", 70000);
        Assert.Equal("clearItems", recorder.next());
        Assert.Equal("alert", recorder.next());
        Assert.Equal(NorriTro.Properties.Resources.strErrRep2, comm.getErrorString());
        // the receive thread ends without a fault, the network closed, and it opens again
        Assert.Equal("clearItems", recorder.next());
        Assert.Equal(NorriTroStatus.CloseNetwork, comm.getCurrentStatus());
        Thread.Sleep(200);
        Assert.True(comm.openNetwork("pc", "kw", 9817), comm.getErrorString());
        using (Phone phone = new Phone(9817)) {
            phone.send(Phone.devInfo(0x80, 0x01, "phone", "kw", keywordMask));
            Assert.NotNull(phone.receive());
        }
        comm.closeNetwork();
    }

    [Fact]
    public void refusesAPortOutOfRangeAndAConnectWhileClosed()
    {
        NorriTroComm comm = new NorriTroComm(new Recorder());
        // Refused before any socket exists, with the same message as the failed reopen.
        Assert.False(comm.openNetwork("pc", "kw", 70000));
        Assert.Equal(NorriTro.Properties.Resources.strErrRep2, comm.getErrorString());
        Assert.False(comm.connectDevice(IPAddress.Parse("127.0.0.2")));
    }
}
