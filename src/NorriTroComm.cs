/*
 * Runs a UDP protocol for finding peer devices, connecting to them and receiving their events.
 * openNetwork binds a broadcast-enabled socket, starts doWork on a background thread and
 * broadcasts an inquiry; doWork then dispatches each datagram by its first byte to a rcv handler.
 * Stopping the thread and changing the port are signalled by one-byte commands sent to loopback.
 * status and targetIpAddress track the one peer being inquired or connected, and both the public
 * methods and the receive thread write them. Results reach the NorriTroCommInterface callbacks,
 * queued on its Dispatcher when checkAccess returns one and called directly otherwise.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace NorriTro
{
	/// <summary>
	/// The class also implements NorriTroCommInterface itself with empty members, so it can be its
	/// own callback target when the constructor receives null.
	/// </summary>
	public class NorriTroComm : NorriTroCommInterface
	{
		// キーワードなしを示す文字列
		private const string freeWord = "free@";
		// パケットの送信元コマンドと先頭データ
		private const byte _cmdExit = 0xff;	// スレッドの停止
		/// <summary>
		/// doWork acts on this code and on _cmdExit only when the datagram comes from the loopback
		/// address, so they work as internal signals to the receive thread.
		/// </summary>
		private const byte _cmdPort = 0xfe;	// ポートの変更
		private const byte _cmdInq = 0x80;	// デバイスの問い合わせ
		private const byte _cmdInqRes = 0x81; // デバイスの応答
		private const byte _cmdConnReq = 0x82; // 接続要求
		private const byte _cmdConnRes = 0x83; // 接続応答
		private const byte _cmdDiscReq = 0x84; // 切断要求
		private const byte _cmdReconnReq = 0x85; // 再接続要求
		private const byte _cmdData = 0x00; // データ
		private const byte _cmdDataAck = 0x01; // データ受信応答
		// ターゲットデバイスの識別コード
		private const byte _devPc = 0x00;		// PC
		private const byte _deviOs = 0x01;	// iOS device
		private const byte _devAnd = 0x02;	// not defined
		/// <summary>
		/// _devExit in byte 1 of an inquiry marks a departing sender: receivers send no reply and
		/// pass bAdd false to onRecvDevInfo.
		/// </summary>
		private const byte _devExit = 0xff;
		// 応答結果
		private const byte _resOk = 0x00;		// 応答OK
		private const byte _resNg = 0x01;		// 応答NG(デバイス名衝突)
		private const byte _resErr = 0x80;		// エラー
		private const byte _resErrCrc = 0x81;	// CRCエラー
		private const byte _resErrData = 0x82;	// 不正なデータ検出
		// ステータス管理
		private NorriTroStatus status;
		// ネットワーク
		private UdpClient udpSock;
		/// <summary>
		/// This port is both the one bound for receiving and the destination port of every send,
		/// including the loopback control commands.
		/// </summary>
		private int udpPort;
		// 通信状態
		private string targetIpAddress;
		// ポート変更用ワーク
		private int pendingPort;
		// (if != null)デバイス問い合わせ用ワーク
		private byte[] pendingData;	
		// [←スマホ]キーワードチェック値
		private byte keywordCrc;	
		// [←スマホ]キーワードチェック値#2
		private byte keywordCrc2;	
		// [←PC]キーワードチェック値
		private byte keywordCrcFree;
		// [←PC]キーワードチェック値#2
		private byte keywordCrc2Free;
		// キーワードの長さ
		private int keywordLength;
		// キーワードのUTF8ストリーム
		private byte[] keywordBytes;
		// 自身が送信するデバイス問い合わせ結果情報
		private byte[] InqResData;
		// 呼び出し元の通知用インターフェース
		private NorriTroCommInterface commInterface;
		// エラー報告
		private string errorReport;
		// 前回送信時刻
		private int lastSendTime;

		// 受信イベント管理
		private int readIndex;
		/// <summary>
		/// The lookup table is filled once by makeCRC8Lut and shared by all instances; calcCRC8
		/// needs it filled before use.
		/// </summary>
		private static byte[] CRC8LutTable;

		public NorriTroComm(NorriTroCommInterface ci)
		{
			makeCRC8Lut();
			// With no callback object, the instance uses its own empty members, whose checkAccess
			// returns null, so notifications run inline and do nothing.
			commInterface = (ci == null) ? this : ci;
			status = NorriTroStatus.CloseNetwork;
			// 次の送信を即時行うため、十分に過去の時刻を設定する
			lastSendTime = (Environment.TickCount - 20);
		}

		/// <summary>
		/// 処理状態の取得
		/// </summary>
		/// <returns>現在の状態</returns>
		public NorriTroStatus getCurrentStatus()
		{
			return status;
		}
		
		/// <summary>
		/// Overwrites the state without checks; the receive thread also writes status, so incoming
		/// packets can replace a value set here.
		/// </summary>
		public void setStatus( NorriTroStatus newStatus)
		{
			status = newStatus;
		}
		
		/// <summary>
		/// ネットワークを開く
		/// </summary>
		/// <param name="deviceName">デバイス名</param>
		/// <param name="keyword">キーワード</param>
		/// <param name="port">ポート番号</param>
		/// <returns>成功可否</returns>
		public bool openNetwork(string deviceName, string keyword, int port)
		{
			// A non-null pendingData means a port change asked for by an earlier call has not yet
			// been carried out by the receive thread, so a second one is refused.
			if (pendingData != null) {
				errorReport = Properties.Resources.strErrRep1;
				return false;
			}
			// キーワードのチェック値生成
			keywordLength = 0;
			// When keyword is null, keywordBytes stays null and keywordLength 0, the CRC fields
			// keep their earlier values, and inquiries carry no keyword bytes.
			keywordBytes = null;
			if (keyword != null) {
				// キーワードの格納
				keywordBytes = Encoding.UTF8.GetBytes(keyword);
				keywordLength = keywordBytes.Length;
				keywordCrc = calcCRC8(keywordBytes, 0, keywordLength, 0);
				// Seeding with the previous result continues the CRC, so keywordCrc2 is the CRC of
				// the keyword bytes written twice in a row.
				keywordCrc2 = calcCRC8(keywordBytes, 0, keywordLength, keywordCrc);
				// チェックは "free@" + keyword でも実施する
				byte[] free = Encoding.UTF8.GetBytes(freeWord);
				int freeLength = free.Length;
				// The same chaining makes keywordCrcFree the CRC of "free@" followed by the
				// keyword, and keywordCrc2Free the CRC of that sequence written twice.
				keywordCrcFree = calcCRC8(free, 0, freeLength, 0);
				keywordCrcFree = calcCRC8(keywordBytes, 0, keywordLength, keywordCrcFree);
				keywordCrc2Free = calcCRC8(free, 0, freeLength, keywordCrcFree);
				keywordCrc2Free = calcCRC8(keywordBytes, 0, keywordLength, keywordCrc2Free);
			}
			// デバイス問い合わせコマンド生成
			byte[] inqData = cmdInq(deviceName);
			// 自身の応答データ作成
			InqResData = cmdInqRes(deviceName);

			// This loop only writes each up interface's IPv4 addresses and masks to the console;
			// it changes no state.
			foreach( NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces()) {
				if (ni.OperationalStatus == OperationalStatus.Up) {
					Console.Write("NAME : {0}\n", ni.Name);
					IPInterfaceProperties ipip = ni.GetIPProperties();
					foreach( UnicastIPAddressInformation unicastip in ipip.UnicastAddresses) {
						if (unicastip.Address.AddressFamily == AddressFamily.InterNetwork) {
							Console.Write("address : {0}\n", unicastip.Address.ToString());
							if ( unicastip.IPv4Mask != null ) {
								Console.Write("mask    : {0}\n", unicastip.IPv4Mask.ToString());								
							}
						}
					}
				}
			}

			// 閉じたスレッドが終了中ならその終了を待つ
			while (udpSock != null && status == NorriTroStatus.CloseNetwork) {
				// closeNetwork sets CloseNetwork right after sending the exit command, and doWork
				// nulls udpSock as it ends, so this polls every 10 ms until that thread has
				// finished.
				Thread.Sleep(10);
			}
			// A live socket means the receive thread is running, so the new port is handed to that
			// thread through pendingPort and pendingData instead of being bound here.
			if (udpSock != null) {
				// 既にスレッドが動作している場合
				// ターゲットデバイスとの通信を切断
				if (targetIpAddress != null) {
					if ( !socketSend(cmdDiscReq(), targetIpAddress)) {
						return false;
					}
					targetIpAddress = null;
				}
				// Status becomes OpenNetwork before the rebind; the receive thread sets it back to
				// CloseNetwork if binding the new port fails.
				status = NorriTroStatus.OpenNetwork;
				// 他デバイスへ問い合わせ送信を無効化送信する
				inqData[1] = _devExit;
				// This departure broadcast still goes out on the old port, before the socket is
				// rebound.
				socketSend(inqData, IPAddress.Broadcast.ToString());
				// 実際に送信するものから値を復帰
				inqData[1] = _devPc;
				// 次回接続時に問い合わせ送信するポート番号を退避
				pendingPort = port;
				// 次回接続時に自動送信する問い合わせ情報を生成
				pendingData = inqData;
				// スレッド停止要求
				if ( !socketSend(cmdPort(), IPAddress.Loopback.ToString())) {
					return false;
				}
			} else {
				// スレッドが未起動の場合
				// ソケット及び スレッド生成
				if (!socketBind(port)) {
					return false;
				}
				// The thread starts only after socketBind succeeds, because doWork reads udpSock
				// and udpPort at once.
				Thread thr = new Thread( new ThreadStart(this.doWork));
				thr.Priority = ThreadPriority.AboveNormal;
				thr.Start();
				// デバイス問い合わせ送信
				if (!socketSend(inqData, IPAddress.Broadcast.ToString())) {
					return false;
				}
				// If the first broadcast fails, status stays CloseNetwork even though the socket
				// and thread are already running.
				status = NorriTroStatus.OpenNetwork;
			}
			return true;
		}

		/// <summary>
		/// ネットワークを閉じる
		/// </summary>
		/// <returns>成功可否</returns>
		public bool closeNetwork()
		{
			// Without a socket there is nothing to close, and the call still reports success.
			if (udpSock != null) {
				// 接続中のデバイスがあれば切断
				if ( targetIpAddress != null) {
					// Failed sends of the disconnect request and the departure broadcast are
					// ignored; only a failed stop command makes this method return false.
					socketSend(cmdDiscReq(), targetIpAddress);
				}
				// 自身からの問い合わせを無効化
				byte[] inqData = cmdInq("");
				// The departure inquiry carries an empty name and _devExit, so receivers drop this
				// device without replying.
				inqData[1] = _devExit;
				socketSend(inqData, IPAddress.Broadcast.ToString());
				// スレッド停止の要求
				if( !socketSend(cmdExit(), IPAddress.Loopback.ToString())) {
					return false;
				}
				targetIpAddress = null;
				status = NorriTroStatus.CloseNetwork;
			}
			return true;
		}

		/// <summary>
		/// デバイス接続命令
		/// </summary>
		/// <param name="ipaddr">対象デバイスのIPアドレス</param>
		/// <returns>成功可否</returns>
		public bool connectDevice(IPAddress ipaddr)
		{
			if (status == NorriTroStatus.CloseNetwork) {
				return false;
			}
			// ターゲットデバイスと接続中の場合は要求を抑止
			// 既に他デバイスと接続中の場合は切断
			if (targetIpAddress != null) {
				// Addresses are compared as IPAddress.ToString text, so only the same textual form
				// matches.
				if (ipaddr.ToString().Equals(targetIpAddress)) {
					return true;
				} else {
					if ( !socketSend(cmdDiscReq(), targetIpAddress)) {
						return false;
					}
					targetIpAddress = null;
					status = NorriTroStatus.OpenNetwork;
				}
			}
			// 接続要求送信
			targetIpAddress = ipaddr.ToString();
			if (!socketSend(cmdConnReq(), targetIpAddress)) {
				targetIpAddress = null;
				return false;
			}
			// rcvConnRes later moves the state from InquireDevice to ConnectDevice or OpenNetwork,
			// depending on the peer's reply.
			status = NorriTroStatus.InquireDevice;
			return true;
		}

		/// <summary>
		/// デバイス切断命令
		/// </summary>
		/// <param name="ipaddr">対象デバイスのIPアドレス</param>
		/// <returns></returns>
		public bool disconnectDevice(IPAddress ipaddr)
		{
			if (status == NorriTroStatus.CloseNetwork) {
				return false;
			}
			// A request for any address other than the current target does nothing and still
			// returns true.
			if (ipaddr.ToString().Equals(targetIpAddress)) {
				if (!socketSend(cmdDiscReq(), targetIpAddress)) {
					return false;
				}
				status = NorriTroStatus.OpenNetwork;
				// A local disconnect clears targetIpAddress as well as notifying; a disconnect
				// received from the peer in rcvConnDisc leaves it set.
				notifyDisconnect(ipaddr);
				targetIpAddress = null;
			}
			return true;
		}

		/// <summary>
		/// デバイス再接続命令
		/// </summary>
		/// <param name="ipaddr">対象デバイスのIPアドレス</param>
		/// <returns></returns>
		public bool reconnectDevice(IPAddress ipaddr)
		{
			if (status == NorriTroStatus.CloseNetwork) {
				return false;
			}
			// 接続していないデバイスへの要求は不許可
			if (!ipaddr.ToString().Equals(targetIpAddress)) {
				return false;
			}
			// A failed send drops the target but leaves status unchanged.
			if (!socketSend(cmdReconnReq(), targetIpAddress)) {
				targetIpAddress = null;
				return false;
			}
			status = NorriTroStatus.InquireDevice;
			return true;
		}

		/// <summary>
		/// 受信処理メイン
		/// </summary>
		private void doWork()
		{
			IPEndPoint endp = makeEndpoint();

			bool cont = true;
			while (cont) {
				// The endpoint is reused for every Receive and reset to IPAddress.Any on each
				// pass, so afterwards it holds the sender of the current datagram.
				endp.Address = IPAddress.Any;
				// 受信確認
				byte[] data;
				try {
					data = udpSock.Receive(ref endp);
				} catch (SocketException e) {
					// 消えた送信先からの到達不能通知(WSAECONNRESET)では受信を続ける
					if (e.SocketErrorCode == SocketError.ConnectionReset) continue;
					// Any other socket error is rethrown and ends the thread without running the
					// cleanup after the loop.
					throw;
				}
				// An empty datagram has no command byte and is skipped.
				if (data.Length < 1) continue;
				// 受信コマンド別の処理
				switch(data[0]) {
				case _cmdExit:	// スレッド停止
					// Only the loopback copy sent by closeNetwork stops the thread; the same byte
					// from a peer is ignored.
					if (!endp.Address.Equals(IPAddress.Loopback)) continue;
					cont = false;
					break;
				case _cmdPort:	// ポートの変更
					if (!endp.Address.Equals(IPAddress.Loopback)) continue;
					// The old socket is closed and the caller's list cleared before rebinding, so
					// a failed bind leaves no socket and an empty list.
					udpSock.Close();
					clearListItem();
					udpSock = null;
					// ポートの変更が行われているときはスリープ入れて、前準備
					if (udpPort == pendingPort) {
						// Rebinding the port just closed waits 100 ms first; a different port is
						// bound at once.
						Thread.Sleep(100);
					}
					if ( !socketBind( pendingPort)) {
						// A failed bind raises alert, stops the thread and resets the pending
						// state, so openNetwork can be called again.
						alertSub();
						cont = false;
						// 接続状態を初期化
						pendingPort = 0;
						pendingData = null;
						status = NorriTroStatus.CloseNetwork;
					} else {
						udpPort = pendingPort;
						endp.Port = udpPort;
						pendingPort = 0;
						// 問い合わせ送信
						if (!socketSend(pendingData, IPAddress.Broadcast.ToString())) {
							alertSub();
							cont = false;
						}
						pendingData = null;
					}
					break;
				case _cmdInq:	// ラインナップ問い合わせ受信
					rcvInq(data, endp.Address);
					break;
				case _cmdInqRes:	// ラインナップへの応答受信
					rcvInqRes(data, endp.Address);
					break;
				case _cmdConnReq:	// 接続要求受信
					// Connect requests from peers are received but not acted on.
					break;
				case _cmdConnRes:	// 接続要求への応答受信
					if (rcvConnRes(data, endp.Address)) {
						// readIndex restarts at 0 after every handled connect reply, a refusal
						// included, so event numbering begins again from zero.
						readIndex = 0;
					}
					break;
				case _cmdDiscReq:	// 切断要求受信
					rcvConnDisc(data, endp.Address);
					break;
				case _cmdReconnReq:	// 再接続要求受信
					if (rcvReconnReq(data, endp.Address)) {
						readIndex = 0;
					}
					break;
				case _cmdData:	// データ受信
					rcvData(data, endp.Address);
					break;
				}
			}

			// ポートの変更に失敗したときはソケットがない
			if (udpSock != null) {
				udpSock.Close();
			}
			// udpSock is nulled last, because openNetwork's wait loop watches it to learn that
			// this thread has ended.
			clearListItem();
			udpSock = null;
		}

		//--------------------------------
		// コマンド別受信処理
		//--------------------------------

		/// <summary>
		/// データ受信
		/// </summary>
		/// <param name="data">受信データ</param>
		/// <param name="ipaddr">ソースアドレス</param>
		private bool rcvData(byte[] data, IPAddress ipaddr)
		{
			// 切断状態での受信しは、切断命令を再送信して抜ける
			if (status != NorriTroStatus.ConnectDevice) {
				// Data that arrives while not connected is answered with a disconnect request to
				// its sender.
				socketSend(cmdDiscReq(), ipaddr.ToString());
				return false;
			}
			// 接続していないデバイスへの要求は不許可
			if (!ipaddr.ToString().Equals(targetIpAddress)) {
				return false;
			}
			// ヘッダ長の確認
			if (data.Length < 4) {
				return false;
			}
			// チェックサム確認
			if (data[1] != calcCRC8(data, 2, data.Length - 2, 0)) {
				// A CRC mismatch is reported with the received CRC byte as the id and _resErrCrc
				// as the result.
				socketSend(cmdDataAck(data[1], _resErrCrc), ipaddr.ToString());
				return false;
			}
			// 取得内容のチェック
			int startId = data[2];
			int count = data[3];
			// オフセットを調整してイベント確認開始
			int offset = 4;
			// nextId counts, modulo 256, how many leading events of the packet were already taken.
			// Example: readIndex 10, startId 8 and count 5 give nextId 2 and endId 13, so events 8
			// and 9 are skipped and 10 to 12 are parsed. With wraparound, readIndex 2, startId 254
			// and count 6 give nextId 4 and endId 4.
			int nextId = (readIndex - startId) & 0xff;
			int endId = (startId + count) & 0xff;
			// 取得済みのイベントは取得しない(return true)
			if (nextId >= count) {
				// A packet holding only events already taken, such as readIndex 20 with startId 8
				// and count 5 (nextId 12), returns true without parsing or sending an ack.
				return true;
			}
			// 非取得イベントに対し、先頭分をスキップを調整
			if (!NorriTroEvent.skipEventTag( data, ref offset, nextId)) {
				// skipEventTag moves offset past nextId events; a malformed packet is answered
				// with _resErrData.
				socketSend(cmdDataAck(data[1], _resErrData), ipaddr.ToString());
				return false;
			}
			// 受信データからイベントを作る
			Collection<NorriTroEvent> events = new Collection<NorriTroEvent>();
			// Each parsed event moves readIndex on by one modulo 256 until it equals endId. The
			// ack then names the packet's last event id, (startId + count - 1) cut to a byte; for
			// example 8 + 5 - 1 = 12.
			while (readIndex != endId) {
				NorriTroEvent pe = NorriTroEvent.createEventTag( data, ref offset);
				if (pe == null) {
					socketSend(cmdDataAck(data[1], _resErrData), ipaddr.ToString());
					return false;
				}
				events.Add(pe);
				readIndex = (readIndex + 1) & 0xff;
			}
			// 受信応答返信
			socketSend(cmdDataAck((byte)(startId + count - 1), _resOk), ipaddr.ToString());
			// 呼び出し元へ通知
			commInterface.onEventReceived(events);
			// onEventReceived is called directly on the receive thread; the other callbacks go
			// through the Dispatcher when there is one.
			return true;
		}

		/// <summary>
		/// 接続要求への応答受信
		/// </summary>
		/// <param name="data">受信データ</param>
		/// <param name="ipaddr">ソースアドレス</param>
		private bool rcvConnRes(byte[] data, IPAddress ipaddr)
		{
			// A reply counts only while an inquiry is pending and only from the current target;
			// byte 1 is the result, and _resOk means accepted.
			if (status != NorriTroStatus.InquireDevice) {
				return false;
			}
			// 問い合わせていないデバイスへの応答は無効
			if (!ipaddr.ToString().Equals(targetIpAddress)) {
				return false;
			}
			if (data.Length < 2) {
				return false;
			}
			if (data[1] == _resOk) {
				status = NorriTroStatus.ConnectDevice;
			} else {
				status = NorriTroStatus.OpenNetwork;
			}
			// The caller hears the outcome either way; a refusal returns status to OpenNetwork but
			// leaves targetIpAddress set.
			notifyConnect( ipaddr, (data[1] == _resOk));
			return true;
		}

		/// <summary>
		/// 接続切断受信
		/// </summary>
		/// <param name="data">受信データ</param>
		/// <param name="ipaddr">ソースアドレス</param>
		private bool rcvConnDisc(byte[] data, IPAddress ipaddr)
		{
			// A peer's disconnect counts only while connected and only from the target;
			// targetIpAddress stays set, so reconnectDevice can still address that peer.
			if (status != NorriTroStatus.ConnectDevice) {
				return false;
			}
			// 接続していないデバイスへの要求は無効
			if (!ipaddr.ToString().Equals(targetIpAddress)) {
				return false;
			}
			status = NorriTroStatus.OpenNetwork;
			notifyDisconnect(ipaddr);
			return true;
		}

		/// <summary>
		/// 再接続要求受信
		/// </summary>
		/// <param name="data">受信データ</param>
		/// <param name="ipaddr">ソースアドレス</param>
		private bool rcvReconnReq(byte[] data, IPAddress ipaddr)
		{
			// A peer asking to reconnect gets _resErr unless the network is open and it is the
			// current target; if it is, the state becomes ConnectDevice at once.
			if (status == NorriTroStatus.CloseNetwork) {
				socketSend(cmdConnRes(_resErr), ipaddr.ToString());
				return false;
			}
			// 接続していないデバイスへの要求は無効
			if (!ipaddr.ToString().Equals(targetIpAddress)) {
				socketSend(cmdConnRes(_resErr), ipaddr.ToString());
				return false;
			}
			status = NorriTroStatus.ConnectDevice;
			socketSend(cmdConnRes(_resOk), ipaddr.ToString());
			notifyConnect(ipaddr, true);
			return true;
		}

		/// <summary>
		/// デバイス問い合わせ受信
		/// </summary>
		/// <param name="data">受信データ</param>
		/// <param name="ipaddr">ソースアドレス</param>
		private bool rcvInq(byte[] data, IPAddress ipaddr)
		{
			// Layout as built by cmdInq: [0] command, [1] device type, [2] name length, the name,
			// one keyword-length byte, then the masked keyword.
			if (data.Length < 3) return false;
			// 接続状態では無視
			if (data[1] == _resOk) return true;
			// デバイス名のサイズをチェック
			byte lenDevice = data[2];
			// This check makes sure the keyword-length byte at 3 + lenDevice exists; a 3-byte
			// name, for example, needs at least 7 bytes.
			if (data.Length < (4+lenDevice)) return false;
			// デバイス名を文字列に変換
			string devName = null;
			if (lenDevice > 0) {
				devName = Encoding.UTF8.GetString(data, 3, lenDevice);
			}
			// 受信パスのサイズをチェックしておく
			byte lenPath = data[3+lenDevice];
			bool free = false;
			if (lenPath != 0) {
				// A keyword is accepted only when its length equals ours; a packet with no keyword
				// skips the check and counts as not free.
				if (lenPath != keywordLength) {
					return false;
				}
				if (data.Length < (4 + lenDevice + lenPath)) {
					return false;
				}
				if (lenPath > 32) lenPath = 32;
				// パスをチェック
				int pathOffset = 4 + lenDevice;
				int i;
				// Inquiries mask each keyword byte with keywordCrc2. If any byte fails that test,
				// every byte is checked again against keywordCrc2Free, and a miss there rejects
				// the packet; the inner loop leaves i at lenPath, which ends the outer loop.
				for (i=0; i<lenPath; i++) {
					if (keywordBytes[i] != (byte)(data[pathOffset+i] ^ keywordCrc2)) {
						// "free" + keyword とのチェックを行う
						free = true;
						for (i=0; i<lenPath; i++) {
							if (keywordBytes[i] != (byte)(data[pathOffset+i] ^ keywordCrc2Free)) {
								// 処理を完了
								return false;
							}
						}
					}
				}
			}
			// ターゲットデバイスが切断状態なら、切断する
			if (ipaddr.ToString().Equals(targetIpAddress)) {
				// An inquiry from the current target drops it as target without changing status.
				targetIpAddress = null;
			}
			// 完全な切断への応答時は返信しない
			if ((data[1] != _devExit) && !socketSend(InqResData, ipaddr.ToString())) {
				// A failed reply raises alert and skips the onRecvDevInfo notification.
				alertSub();
				return false;
			}
			// ここで、呼び出し元通知の戻り り値が有効かどうかで
			// 登録するかどうか判断する
			Dispatcher disp = commInterface.checkAccess();
			// With a Dispatcher the callback is queued, its bool result is lost, and true is
			// returned; without one, the callback's result is returned. bAdd is false for a
			// departure inquiry.
			if (disp != null) {
				disp.BeginInvoke(DispatcherPriority.Normal,
					new recvDevInfoDelegate(commInterface.onRecvDevInfo),
					devName, (int)lenPath, ipaddr, free, (data[1] != _devExit));
				return true;
			} else {
				return commInterface.onRecvDevInfo( devName, lenPath, ipaddr, free, (data[1] != _devExit));
			}
		}

		/// <summary>
		/// デバイス問い合わせへの応答受信
		/// </summary>
		/// <param name="data">受信データ</param>
		/// <param name="ipaddr">ソースアドレス</param>
		private bool rcvInqRes(byte[] data, IPAddress ipaddr)
		{
			// Uses the same layout and checks as rcvInq, but the keyword is unmasked with
			// keywordCrc, or keywordCrcFree for the free form, and no reply is sent. Byte 1 of a
			// response built by cmdInqRes is _resOk, so such responses return early.
			if (data.Length < 3) return false;
			if (data[1] == _resOk) return true;
			// デバイス名のサイズをチェック
			byte lenDevice = data[2];
			if (data.Length < (4+lenDevice)) return false;
			// デバイス名を文字列に変換
			string devName = null;
			if (lenDevice > 0) {
				devName = Encoding.UTF8.GetString(data, 3, lenDevice);
			}
			// 受信パスのサイズをチェックしておく
			byte lenPath = data[3+lenDevice];
			bool free = false;
			if (lenPath != 0) {
				if (lenPath != keywordLength) {
					return false;
				}
				if (data.Length < (4 + lenDevice + lenPath)) {
					return false;
				}
				if (lenPath > 32) lenPath = 32;
				// パスをチェック
				int pathOffset = 4 + lenDevice;
				int i;
				for (i=0; i<lenPath; i++) {
					if (keywordBytes[i] != (byte)(data[pathOffset+i] ^ keywordCrc)) {
						// "free@" + keyword とのチェックを行う
						free = true;
						for (i=0; i<lenPath; i++) {
							if (keywordBytes[i] != (byte)(data[pathOffset+i] ^ keywordCrcFree)) {
								// 処理を完了
								return false;
							}
						}
					}
				}
			}
			// ターゲットデバイスが未接続なら呼び出し元へ通知
			if (ipaddr.ToString().Equals(targetIpAddress)) {
				targetIpAddress = null;
			}
			// ここ返信値が有効なとき、登録するかを判断する
			Dispatcher disp = commInterface.checkAccess();
			if (disp != null) {
				disp.BeginInvoke(DispatcherPriority.Normal, 
					new recvDevInfoDelegate(commInterface.onRecvDevInfo),
					devName, (int)lenPath, ipaddr, free, (data[1] != _devExit));
				return true;
			} else {
				return commInterface.onRecvDevInfo(devName, lenPath, ipaddr, free, (data[1] != _devExit));
			}
		}

		/// <summary>
		/// エラー報告取得
		/// </summary>
		/// <returns>エラーレポート</returns>
		public string getErrorString()
		{
			return errorReport;
		}

		//--------------------------------
		// ソケット
		//--------------------------------

		/// <summary>
		/// 受信するポートをバインドする
		/// </summary>
		/// <param name="port">bindするポート番号</param>
		/// <returns>成功可否</returns>
		private bool socketBind(int port)
		{
			bool result = false;
			// socketSend holds the same lock on this, so binding and sending are serialized. Every
			// exception is caught below, so the Exit is reached on failure too.
			Monitor.Enter(this);
			try {
				udpSock = new UdpClient(port);
				udpSock.EnableBroadcast = true;
				udpPort = port;
				result = true;
			} catch (Exception e) {
				Type eType = e.GetType();
				// Types are compared exactly, so a subclass of these exceptions gets the generic
				// message.
				if (eType.Equals(typeof(ArgumentOutOfRangeException))) {
					// there was a problem with the parameters passed in for the connection.
					errorReport = Properties.Resources.strErrRep2;
				} else if (eType.Equals(typeof(SocketException))) {
					// there was an error with the socket.
					errorReport = Properties.Resources.strErrRep3;
				} else {
					// other error.
					errorReport = Properties.Resources.strErrRep4;
				}
			}
			Monitor.Exit(this);
			return result;
		}

		/// <summary>
		/// データ送信
		/// </summary>
		/// <param name="data">送信データ</param>
		/// <param name="ipAddr">送信先IPアドレス</param>
		/// <returns>送信可否</returns>
		private bool socketSend(byte[] data, string ipAddr)
		{
			// errorReport is reset first, and its being null afterwards is the success result, so
			// each call overwrites earlier error text.
			errorReport = null;
			Monitor.Enter(this);
			try {
				// Keeps sends at least 10 ms apart: if the last send was 4 ms ago, this sleeps 6
				// ms. Unchecked int subtraction keeps the elapsed time right across TickCount
				// wraparound.
				int elapse = Environment.TickCount - lastSendTime;
				if (elapse < 10) {
					Thread.Sleep( 10 - elapse);
				}
				// broadcast合わせの時は全IPに配信しない
				if (!ipAddr.Equals(IPAddress.Broadcast.ToString())) {
					udpSock.Send(data, data.Length, ipAddr, udpPort);
				} else {
					// 各ネットワークIFのアドレスごとに配信を行う
					foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces()) {
						if (ni.OperationalStatus != OperationalStatus.Up) continue;
						IPInterfaceProperties ipip = ni.GetIPProperties();
						foreach (UnicastIPAddressInformation ip in ipip.UnicastAddresses) {
							if (ip.Address.AddressFamily != AddressFamily.InterNetwork) continue;
							if (ip.IPv4Mask == null) continue;
							// アドレス + ブロードキャストアドレスを生成
							byte[] addr = ip.Address.GetAddressBytes();
							byte[] mask = ip.IPv4Mask.GetAddressBytes();
							// マスクの最終バイトが255のアドレスは対象外
							if ( mask[mask.Length-1] == 255) continue;
							for (int i=0; i<addr.Length; i++) {
								addr[i] |= (byte)(~mask[i]);
							}
							// ブロードキャスト送信
							udpSock.Send(data, data.Length, new IPEndPoint(new IPAddress(addr), udpPort));
						}
					}
				}
				// The timestamp is updated only after a send that did not throw.
				lastSendTime = Environment.TickCount;
			} catch (Exception e) {
				Type eType = e.GetType();
				if (eType.Equals(typeof(ArgumentNullException))) {
					// you might pass in a null or empty string as the ipAddr or port.
					errorReport = Properties.Resources.strErrRep5;
				} else if (eType.Equals(typeof(ObjectDisposedException))) {
					// the underlying socket was closed.
					errorReport = Properties.Resources.strErrRep6;
				} else if (eType.Equals(typeof(InvalidOperationException))) {
					// UDP is not supported by the remote host.
					errorReport = Properties.Resources.strErrRep7;
				} else if (eType.Equals(typeof(SocketException))) {
					// there was an error with the socket.
					errorReport = Properties.Resources.strErrRep8;
				} else {
					errorReport = Properties.Resources.strErrRep9;
				}
			}
			Monitor.Exit(this);
			return (errorReport == null);
		}

		private IPEndPoint makeEndpoint()
		{
			// On failure the message goes to the console, errorReport is set and null is returned
			// to doWork.
			IPEndPoint endpoint = null;
			try {
				endpoint = new IPEndPoint(IPAddress.Any, udpPort);
			} catch (Exception e) {
				System.Console.Write(e.Message);
				errorReport = Properties.Resources.strErrRep10;
			}
			return endpoint;
		}

		//--------------------------------
		// メインスレッド起動
		//--------------------------------
		private delegate void alertInThreadDelegate();

		private void alertSub()
		{
			// Like the other notify helpers, this queues the callback with BeginInvoke when
			// checkAccess returns a Dispatcher, so it runs later on that thread; otherwise it runs
			// now on the calling thread.
			Dispatcher disp = commInterface.checkAccess();
			if (disp != null) {
				disp.BeginInvoke(DispatcherPriority.Normal,
					new alertInThreadDelegate(this.commInterface.alert));
			} else {
				commInterface.alert();
			}
		}

		//--------------------------------
		// デバイス一覧リストクリア
		//--------------------------------
		private delegate void clearListItemDelegate();

		private void clearListItem()
		{
			// The receive thread calls this whenever it closes the socket, on a port change and on
			// exit.
			Dispatcher disp = commInterface.checkAccess();
			if ( disp != null) {
				disp.BeginInvoke(DispatcherPriority.Normal,
					new clearListItemDelegate(this.commInterface.clearItems));
			} else {
				commInterface.clearItems();
			}
		}

		//--------------------------------
		// TCPStateチェンジ
		//--------------------------------
		private delegate void onDeviceConnectedDelegate(IPAddress ipaddr, bool result);
		private delegate void onDeviceDisconnectedDelegate(IPAddress ipaddr);
		private delegate void onEventReceivedDelegate(Collection<NorriTroEvent> events);
		/// <summary>
		/// Its parameters match onRecvDevInfo, so the BeginInvoke argument lists in rcvInq and
		/// rcvInqRes must follow this order.
		/// </summary>
		private delegate bool recvDevInfoDelegate(string devName, int pathLength, IPAddress ipaddr, bool bFree, bool bAdd);

		private void notifyConnect( IPAddress ipaddr, bool result)
		{
			Dispatcher disp = commInterface.checkAccess();
			if( disp != null) {
				disp.BeginInvoke(DispatcherPriority.Normal,
					new onDeviceConnectedDelegate(this.commInterface.onDeviceConnected), ipaddr, result);
			} else {
				commInterface.onDeviceConnected(ipaddr, result);
			}
		}

		private void notifyDisconnect( IPAddress ipaddr)
		{
			Dispatcher disp = commInterface.checkAccess();
			if( disp != null) {
				disp.BeginInvoke(DispatcherPriority.Normal,
					new onDeviceDisconnectedDelegate(this.commInterface.onDeviceDisconnected), ipaddr);
			} else {
				commInterface.onDeviceDisconnected(ipaddr);
			}
		}

		//--------------------------------
		// コマンド生成
		//--------------------------------

		/// <summary>
		/// スレッド停止命令
		/// </summary>
		/// <returns>生成コマンド</returns>
		private static byte[] cmdExit()
		{
			byte[] cmd = { _cmdExit };
			return cmd;
		}

		/// <summary>
		/// ポート更新命令
		/// </summary>
		/// <returns>生成コマンド</returns>
		private static byte[] cmdPort()
		{
			byte[] cmd = { _cmdPort };
			return cmd;
		}

		/// <summary>
		/// デバイス問い合わせ
		/// </summary>
		/// <param name="deviceName">デバイス名(64バイトまで)</param>
		/// <returns>生成コマンド</returns>
		private byte[] cmdInq(string deviceName)
		{
			// The packet is 4 fixed bytes plus the name and keyword. Example: name "PC1" and a
			// 3-byte keyword give 10 bytes, with command, _devPc and 3 first, the name at 3 to 5,
			// 3 at index 6 and the masked keyword at 7 to 9.
			int headLen = 4;
			int nameSize = 0;
			int pktKeywordSize = 0;
			byte[] nameByte = null;

			if( deviceName != null) {
				// デバイス名、64バイトまで
				nameByte = Encoding.UTF8.GetBytes(deviceName);
				// Names are cut to 64 UTF-8 bytes and keywords to 16 bytes, so each length fits in
				// its single byte.
				nameSize = (nameByte.Length > 64) ? 64 : nameByte.Length;
				headLen += nameSize;
			}
			// キーワード長選定
			pktKeywordSize = (keywordLength > 16) ? 16 : keywordLength;
			headLen += pktKeywordSize;
			// インスタンス生成
			byte[] cmd = new byte[headLen];
			cmd[0] = _cmdInq;
			cmd[1] = _devPc;
			cmd[2] = (byte)nameSize;
			int i;
			for (i=0; i<nameSize; i++) {
				cmd[3 + i] = nameByte[i];
			}
			// After the name loop, i equals nameSize, so the keyword length lands right after the
			// name.
			cmd[3 + i] = (byte)pktKeywordSize;
			int offset = 4 + i;
			for (i=0; i<pktKeywordSize; i++) {
				cmd[offset + i] = (byte)(keywordBytes[i] ^ keywordCrc2);
			}
			return cmd;
		}

		/// <summary>
		/// デバイス問い合わせへの応答
		/// </summary>
		/// <param name="deviceName">デバイス名(64バイトまで)</param>
		/// <returns>生成コマンド</returns>
		private byte[] cmdInqRes(string deviceName)
		{
			int headLen = 4;
			int nameSize = 0;
			int pktKeywordSize = 0;
			byte[] nameByte = null;

			if( deviceName != null) {
				// デバイス名、64バイトまで
				nameByte = Encoding.UTF8.GetBytes(deviceName);
				nameSize = (nameByte.Length > 64) ? 64 : nameByte.Length;
				headLen += nameSize;
			}
			// キーワード長選定
			pktKeywordSize = (keywordLength > 16) ? 16 : keywordLength;
			headLen += pktKeywordSize;
			// インスタンス生成
			byte[] cmd = new byte[headLen];
			cmd[0] = _cmdInqRes;
			// A response differs from an inquiry only in the command, byte 1 set to _resOk, and
			// masking with keywordCrc instead of keywordCrc2.
			cmd[1] = _resOk;
			cmd[2] = (byte)nameSize;
			int i;
			for (i=0; i<nameSize; i++) {
				cmd[3 + i] = nameByte[i];
			}
			cmd[3 + i] = (byte)pktKeywordSize;
			int offset = 4 + i;
			for (i=0; i<pktKeywordSize; i++) {
				cmd[offset + i] = (byte)(keywordBytes[i] ^ keywordCrc);
			}
			return cmd;
		}

		/// <summary>
		/// 接続要求
		/// </summary>
		/// <returns>生成コマンド</returns>
		private static byte[] cmdConnReq()
		{
			byte[] cmd = { _cmdConnReq };
			return cmd;
		}

		/// <summary>
		/// 接続要求への応答
		/// </summary>
		/// <param name="resCode">応答結果</param>
		/// <returns>生成コマンド</returns>
		private static byte[] cmdConnRes( byte resCode)
		{
			byte[] cmd = { _cmdConnRes, resCode };
			return cmd;
		}

		/// <summary>
		/// 切断要求
		/// </summary>
		/// <returns>生成コマンド</returns>
		private static byte[] cmdDiscReq()
		{
			byte[] cmd = { _cmdDiscReq };
			return cmd;
		}

		/// <summary>
		/// 再接続要求
		/// </summary>
		/// <returns>生成コマンド</returns>
		private static byte[] cmdReconnReq()
		{
			byte[] cmd = { _cmdReconnReq };
			return cmd;
		}

		/// <summary>
		/// データイベント送信
		/// </summary>
		/// <returns>送信イベント</returns>
		private static byte[] cmdData()
		{
			return null;
		}

		/// <summary>
		/// データ受信確認
		/// </summary>
		/// <param name="id">イベントID</param>
		/// <param name="resCode">応答結果</param>
		/// <returns>生成コマンド</returns>
		private static byte[] cmdDataAck( byte id, byte resCode)
		{
			// rcvData sends either the packet's last event id with _resOk, or the received CRC
			// byte with an error code.
			byte[] cmd = { _cmdDataAck, id, resCode };
			return cmd;
		}

		private static void makeCRC8Lut()
		{
			if (CRC8LutTable != null) return;
			CRC8LutTable = new byte[256];
			for (int i=0; i<256; i++) {
				byte crc = 0;
				int bit;
				byte data = (byte)i;
				for(bit=8; bit>0; bit--) {
					// Computes a bitwise, most-significant-bit-first CRC of one byte with feedback
					// 0x07. Example: for i = 1 the set bit needs seven zero steps to reach 0x80,
					// so the entry is 0x07; entry 0 stays 0.
					crc = (byte)(((data ^ crc) & 0x80) != 0 ? (crc << 1) ^ 0x07 : (crc << 1));
					data <<= 1;
				}
				CRC8LutTable[i] = crc;
			}
		}

		private static byte calcCRC8(byte[] data, int offset, int size, byte init)
		{
			// Each byte is XORed into the running CRC and looked up in the table, so passing an
			// earlier result as init continues the CRC over concatenated data.
			byte crc = init;
			for (int i=offset; i<(offset+size); i++) {
				crc = CRC8LutTable[crc ^ data[i]];
			}
			return crc;
		}

		#region NorriTroCommInterface メンバ
		/// <summary>
		/// Empty callbacks for use when the constructor gets null: onRecvDevInfo accepts every
		/// device and checkAccess returns null.
		/// </summary>
		public void clearItems()
		{}
		public bool onRecvDevInfo(string devName, int pathLength, IPAddress ipaddr, bool bFree, bool bAdd)
		{ return true; }
		public void onDeviceConnected(IPAddress ipaddr, bool result)
		{}
		public void onDeviceDisconnected(IPAddress ipaddr)
		{}
		public void onEventReceived(Collection<NorriTroEvent> events)
		{}
		public void alert()
		{}
		public Dispatcher checkAccess()
		{ return null; }
		#endregion
	}
}
