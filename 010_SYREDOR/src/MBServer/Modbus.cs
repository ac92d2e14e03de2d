/*
 * Runs Modbus exchanges over a serial RTU connection or a TCP socket from a priority-ordered query
 * list that one background worker thread works through. AddQuery inserts a query and starts the
 * worker when none is running; the worker dispatches each query by function code to a routine that
 * sends it through BaseRequest with retries and raises OkExchange or FailExchange. Afterwards the
 * worker raises CompleteExchange, re-queues cyclic queries as clones, marks one-shot ones deleted,
 * and reopens the port or socket after an error. Deleted queries are only swept at the start of
 * each pass. ToXml and FromXml save and restore connection settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using SYREDOR.Interfaces;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Exceptions;
using Unicon.Common.Connection.Queries;
using Unicon.Common.Logging;

namespace SYREDOR.MBServer
{
	#region [Delegates]
	/// <summary>
	/// Signatures for the exchange events: per-query success, failure with an error text,
	/// completion, suspension, and worker start and stop.
	/// </summary>
	public delegate void OkExchangeHandler(object sender, Query query);
	public delegate void FailExchangeHandler(object sender, Query query, string err);
	public delegate void CompleteExchangeHandler(object sender, Query query);
	public delegate void SuspendHandler(object sender, bool bSuspend);
	public delegate void ExitHandler(object sender);
	#endregion [Delegates]
	
	public class Modbus : INodeSerializable
	{
		#region [Constans]
		private const string ERR_MSG_INVALID_LENGTH = "Ответ неверной длины";
		private const string ERR_MSG_DEVICE_DOES_NOT_ANSWER = "Устройство не отвечает";
		/// <summary>
		/// Passed as the error text to FailExchange for every failed attempt inside BaseRequest,
		/// before the final result is raised.
		/// </summary>
		private const string SKIP = "skip";
		#endregion [Constans]
		/// <summary>
		/// Kept in descending priority order by InsertQuery and read by the worker thread while
		/// callers add or mark entries.
		/// </summary>
		private List<Query> _queryArray;
		/// <summary>
		/// The single worker running Exchange; a new thread replaces it only when it is null,
		/// unstarted or stopped.
		/// </summary>
		private Thread exchange;
		/// <summary>
		/// Remote endpoint recorded by SetNetworkConnection; Reconnect dials it again and ToXml
		/// writes it out.
		/// </summary>
		private IPEndPoint _endPoint;
		/// <summary>
		/// Set only from XML and used by FromXml to open the saved TCP connection.
		/// </summary>
		private string _ip;
		private int _tcpPort;
		private IRTUConnection _rtuConnection;
		/// <summary>
		/// Flipped by each AddQuery call whose query name starts with "version on task"; see the
		/// branch there.
		/// </summary>
		private bool _flag = true;

		public event OkExchangeHandler OkExchange;
		public event FailExchangeHandler FailExchange;
		public event CompleteExchangeHandler CompleteExchange;
		public event SuspendHandler Suspend;
		public event ExitHandler Stop;
		public event ExitHandler Start;
		/// <summary>
		/// Static flag shared by all instances; the version branch of AddQuery waits up to about
		/// five seconds for it to become true.
		/// </summary>
		public static bool VersionReadSuccess { get; set; }

		public bool Logging { get; set; }
		public bool SuspendQueries { get; set; }
		[Browsable(false)]
		public bool IsActive
		{
			// True when there is no worker yet, or it is unstarted, sleeping or waiting, or flagged as background.
			get { return this.exchange == null || !((this.exchange.ThreadState != System.Threading.ThreadState.Unstarted) && (this.exchange.ThreadState != System.Threading.ThreadState.WaitSleepJoin)) ||(this.exchange.ThreadState==System.Threading.ThreadState.Background); }
		}
		/// <summary>
		/// Counters per attempt, not per query: BaseRequest adds one to All for every try, retries
		/// included, and one to Ok or Fail for its outcome; a failed try of the two queries
		/// exempted by name there counts as Ok.
		/// </summary>
		[DisplayName("Все обмены")]
		[XmlIgnore, Category("Общие")]
		public ulong All { get; private set; }
		[DisplayName("Нормальные обмены")]
		[XmlIgnore, Category("Общие")]
		public ulong Ok { get; private set; }
		[DisplayName("Ошибочные обмены")]
		[XmlIgnore, Category("Общие")]
		public ulong Fail { get; private set; }

		/// <summary>
		/// Chooses the socket path in BaseRequest and socket reconnection in Exchange; set by
		/// SetNetworkConnection or read from XML.
		/// </summary>
		public bool NetworkEnabled { get; private set; }
		public ModbusType ModbusType { get; set; }
		/// <summary>
		/// True when the last open attempt failed or the port is currently closed.
		/// </summary>
		[DisplayName("Ошибки порта")]
		[Description("Если 'Есть', то порт невозможно открыть")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		[XmlIgnore]
		public bool IsPortInvalid => RtuConnection.Invalid || !RtuConnection.Opened;

		/// <summary>
		/// For serial use this means the port is closed; for network use it is false until a socket
		/// has been set, then follows Socket.Connected.
		/// </summary>
		public bool IsDisconnect
		{
			get
			{
				if (!NetworkEnabled)
				{
					return !RtuConnection.Opened;
				}
				else
				{
					if (this.Socket == null)
					{
						return false;
					}
					return !Socket.Connected;
				}
			}
		}

		/// <summary>
		/// The setter clears Invalid and opens the port if needed, turning an open failure into
		/// Invalid = true instead of an exception, so value must not be null.
		/// </summary>
		[XmlIgnore,Browsable(false)]
		public IRTUConnection RtuConnection
		{
			get { return _rtuConnection; }
			set
			{
				_rtuConnection = value;
				_rtuConnection.Invalid = false;
				if (!_rtuConnection.Opened)
				{
					try
					{
						_rtuConnection.Open();
					}
					catch (Exception e)
					{
						_rtuConnection.Invalid = true;
					}
				}
			}
		}

		/// <summary>
		/// Zero when no serial connection has been set.
		/// </summary>
		public uint BaudeRate => this._rtuConnection?.BaudeRate ?? 0;

		public NetworkStream TcpStream { get; private set; }
		public Socket Socket { get; private set; }
		/// <summary>
		/// Milliseconds copied from the socket or read from XML; the socket routines use it as the
		/// wait budget for a first reply byte and divide it by 20 for the pause between reads.
		/// </summary>
		public int ReceiveTimeout { get; private set; }

		/// <summary>
		/// Counts entries still marked deleted until CleanQuery sweeps them, so it can be false
		/// with no live query.
		/// </summary>
		[XmlIgnore]
		public bool IsQueryListEmpty => this._queryArray.Count == 0;

		#region C-tor
		/// <summary>
		/// Конструктор соединения
		/// </summary>
		public Modbus()
		{
			// Opening happens in the RtuConnection setter, so a port that cannot be opened still
			// yields an object, with IsPortInvalid true.
			this.RtuConnection = RtuConnectionResolver.CreateRtuConnectionByPortNum(0);
			this._queryArray = new List<Query>();
			this.SuspendQueries = false;
		}

		/// <summary>
		/// Конструктор соединения
		/// </summary>
		public Modbus(IRTUConnection rtuConnection)
		{
			this.RtuConnection = rtuConnection;
			this._queryArray = new List<Query>();
			this.SuspendQueries = false;
		}
		#endregion[C-tor]		
		#region METHODS
		public void SetModbusType(ModbusType modbusType)
		{
			ModbusType = modbusType;;
		}
		/// <summary>
		/// A null socket is ignored; otherwise the old socket and stream are closed first, then the
		/// endpoint and receive timeout are taken from the new socket and the network path is
		/// switched on.
		/// </summary>
		public void SetNetworkConnection(Socket socket, ModbusType mbType)
		{
			if (socket == null)
			{
				return;
			}
			this.DisableNetworkConnection();
			this.Socket = socket;
			this._endPoint = (IPEndPoint)socket.RemoteEndPoint;
			this.ReceiveTimeout = this.Socket.ReceiveTimeout;
			this.NetworkEnabled = true;
			this.ModbusType = mbType;
			this.TcpStream = new NetworkStream(this.Socket);
		}
		/// <summary>
		/// Connects to the stored endpoint when needed and polls with 1 ms sleeps, returning false
		/// if the loop ran all 100 times.
		/// </summary>
		private bool CheckConnection()
		{
			if (Socket.Connected)
			{
				return true;
			}

			Socket.Connect(this._endPoint);
			var i = 0;
			do
			{
				Thread.Sleep(1);
				i++;
			} while (!Socket.Connected && i < 100);
			if (i < 100)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the suspend flag on the first query with that name, deleted or not; the worker
		/// skips suspended queries but keeps them queued. Returns false when no name matches.
		/// </summary>
		public bool SuspendQuery(string name, bool bSuspend)
		{
			Query q = _queryArray.FirstOrDefault(q1 => q1.name == name);
			if (q == null) return false;
			q.bSuspend = bSuspend;
			return true;
		}
		/// <summary>
		/// A null connection is ignored; a new one is opened through the setter and every queued
		/// query, cyclic ones too, is dropped.
		/// </summary>
		public void SetNewRtuConnection(IRTUConnection newConnection)
		{
			if (newConnection == null)
			{
				return;
			}
			this.RtuConnection = newConnection;
			this._queryArray.Clear();
			this.SuspendQueries = false;
		}
		/// <summary>
		/// Closes the serial port only when it is open and not marked invalid, then tears down any
		/// socket.
		/// </summary>
		public void Dispose()
		{
			if (RtuConnection != null && !IsPortInvalid && RtuConnection.Opened)
			{
				this.RtuConnection.Close();
			}
			if (this.Socket != null)
			{
				this.DisableNetworkConnection();
			}
		}

		/// <summary>
		/// Drops the socket from the static registry, closes and disposes socket and stream and
		/// clears both properties so later calls see no socket. Errors are shown in a message box
		/// rather than thrown.
		/// </summary>
		public void DisableNetworkConnection()
		{
			try
			{
				if (Socket == null)
				{
					return;
				}
				if (_opendSockets.Contains(this.Socket))
				{
					_opendSockets.Remove(Socket);
				}
				this.Socket?.Close();
				this.Socket?.Dispose();
				this.Socket = null;
				this.TcpStream?.Close();
				
				this.TcpStream?.Dispose();
				this.TcpStream = null;
			}

			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Closes every socket in the registry that all instances share.
		/// </summary>
		public static void ClearTcp()
		{
			foreach (var socket in _opendSockets)
			{
				socket.Close();
			}
		}

		#endregion
		#region MB FUNCTIONS
		/// <summary>
		/// Each MB routine runs BaseRequest, parses the reply where the function returns data, and
		/// raises the ok or fail event once with the final outcome.
		/// </summary>
		private void ReadBits(Query query)
		{
			byte[] answer;
			BaseRequest(query, out answer);
			query.SetReadBitsBuffer(answer);
			RaiseExchange(query);
		}

		private void SetBit(Query query)
		{
			byte[] answer;
			BaseRequest(query, out answer);
			RaiseExchange(query);
		}

		private void ReadWords(Query query)
		{
			byte[] answer;
			BaseRequest(query, out answer);
			query.SetReadWordsBuffer(answer);
			query.CalcLoadedBytes3H(answer);
			RaiseExchange(query);
		}

		private void WriteWords(Query query)
		{
			byte[] answer;
			BaseRequest(query, out answer);
			query.CalcLoadedBytes16H(answer);
			RaiseExchange(query);
		}

		/// <summary>
		/// Retries up to countOfMaxRequest tries while query.error is set. With a limit of 3 and a
		/// silent device there are three tries: All and Fail each grow by 3, FailExchange fires
		/// three times with SKIP, and error stays true. A limit of 0 still makes one try, and that
		/// failure raises no SKIP event.
		/// </summary>
		private void BaseRequest(Query query, out byte[] answer)
		{
			int c = query.countOfMaxRequest;
			do
			{
				query.error = false;
				answer = new byte[0];
				try
				{
					All++;
					// Serial when no network and not Modbus TCP; MBAP framing whenever the type is
					// Modbus TCP; otherwise raw RTU frames on the socket.
					if (!NetworkEnabled && ModbusType != ModbusType.ModbusTcp)
					{
						WriteReadRtu(out answer, query);
					}
					else if (ModbusType == ModbusType.ModbusTcp)
					{
						WriteReadTcp(query.ToBytes(), out answer, query);
					}
					else
					{
						WriteReadTcpRtu(query.ToBytes(), out answer, query);
					}
					// Replies to queries named with LoadPort are accepted without CheckError; any
					// other failed check is thrown so the catch below counts it as a failed try.
					if (!query.CheckError(answer) && !query.name.Contains("LoadPort"))
					{
						throw new Exception(query.errMessage);
					}
					// A success resets the consecutive failure count kept on the query.
					query.fail = 0;
					Ok++;
					Debug.WriteLine("\n" + query.name + " - успешно");
				}
				catch (Exception e)
				{
					Debug.WriteLine("\n" + query.name + " - ошибка");
					// Port errors from COM interop are reported with the device-not-answering
					// text.
					if (e is COMException)
					{
						query.errMessage = ERR_MSG_DEVICE_DOES_NOT_ANSWER;
					}
					// For queries whose names contain these two phrases a failure is counted as Ok
					// and ends the loop at once, with error still false, so no retry or fail event
					// follows.
					if (query.name.Contains("Бит подтверждения") || query.name.Contains("Сохранить конфигурацию"))
					{
						query.fail = 0;
						Ok++;
						return;
					}
					if (Logging)
					{
						Logger.ErrorQuery(e);
					}
					query.fail++;
					Fail++;
					query.error = true;
					c--;
					// Recovery before the next try: flush serial buffers when the port is open, or
					// reopen it for an RTU setup.
					if (this.RtuConnection.Opened)
					{
						this.RtuConnection.PurgeCOM();
					}
					else if (ModbusType == ModbusType.ModbusRtu)
					{
						this.ReconnectComPort();
					}
					if (this.FailExchange != null && query.countOfMaxRequest != 0)
					{
						this.FailExchange(this, query, SKIP);
					}
				}
			} while (0 < c && query.error);
		}

		/// <summary>
		/// Sends the RTU frame, CRC included, unchanged over the socket.
		/// </summary>
		private void WriteReadTcpRtu(byte[] inputBytes, out byte[] answer, Query query)
		{
			if (Logging)
			{
				Logger.GetQuery(inputBytes, query.name, query.deviceObj, "Запрос");
			}

			Socket.Send(inputBytes, 0, inputBytes.Length, SocketFlags.None);
			// Waits for the first byte in 1 ms steps, giving up with a SocketException after
			// ReceiveTimeout steps, about ReceiveTimeout milliseconds.
			int i = 0;
			do
			{
				Thread.Sleep(1);
				i++;
				if (i > ReceiveTimeout)
					throw new SocketException();
			} while (Socket.Available == 0);
			var data = new List<byte>();

			// Then reads whatever is available, pausing ReceiveTimeout / 20 ms between reads so
			// the rest of the frame can arrive, e.g. 50 ms for a 1000 ms timeout; a chunk is kept
			// only if Receive returned every byte asked for.
			do
			{
				int available = Socket.Available;
				byte[] tempData = new byte[available];
				if (Socket.Receive(tempData, tempData.Length, SocketFlags.None).Equals(available))
				{
					data.AddRange(tempData);
				}
				Thread.Sleep(this.ReceiveTimeout / 20);
			} while (Socket.Available > 0);

			// Anything under 6 bytes is rejected as a failed try.
			if (data.Count < 6)
			{
				answer = null;
				throw new Exception(ERR_MSG_INVALID_LENGTH);
			}
			// The frame keeps the CRC it arrived with, so CheckError tests it.
			answer = data.ToArray();
			if (Logging)
			{
				Logger.GetQuery(data.ToArray(), query.name, query.deviceObj, "Ответ", true);
			}
		}

		private void WriteReadTcp(byte[] inputBytes, out byte[] answer ,Query query)
		{
			// Builds the MBAP header in front of the RTU frame minus its CRC: bytes 0 to 4 stay
			// zero and byte 5 holds the remaining length. An 8-byte RTU request becomes 8 + 4 = 12
			// bytes, with byte 5 = 6 and the six payload bytes from offset 6. Only the low length
			// byte is written, so this holds for RTU frames of up to 257 bytes.
			byte[] data = new byte[inputBytes.Length + 6 - 2];
			data[5] = (byte)(inputBytes.Length-2);
			Array.Copy(inputBytes, 0, data, 6, inputBytes.Length-2);
			if (Logging)
			{
				Logger.GetQuery(data, query.name, query.deviceObj, "Запрос");
			}

			Socket.Send(data, 0, data.Length, SocketFlags.None);
			// Polls in 10 ms steps up to ReceiveTimeout / 10 times, so the first-byte wait again
			// lasts about ReceiveTimeout milliseconds.
			int i = 0;
			do
			{
				Thread.Sleep(10);
				i++;
				if (i > ReceiveTimeout/10)
					throw new SocketException();
			} while (Socket.Available == 0);
			var dataList = new List<byte>();
			
			do
			{
				int available = Socket.Available;
				byte[] tempData = new byte[available];
				if (Socket.Receive(tempData, tempData.Length, SocketFlags.None).Equals(available))
				{
					dataList.AddRange(tempData);
				}
				Thread.Sleep(this.ReceiveTimeout / 20);
			} while (Socket.Available > 0);

			if (dataList.Count < 6)
			{
				answer = null;
				throw new Exception(ERR_MSG_INVALID_LENGTH);
			}
			// Strips the 6-byte header and leaves two spare bytes for a CRC: an 11-byte reply
			// becomes 5 payload bytes plus 2, seven in all. BaseRequest only calls this for Modbus
			// TCP, so the whole-frame branch is not reached from there.
			if (ModbusType == ModbusType.ModbusTcp)
			{
				answer = new byte[dataList.Count - 6 + 2];
				Array.Copy(dataList.ToArray(), 6, answer, 0, answer.Length - 2);
			}
			else
			{
				answer = dataList.ToArray();
			}

			// A CRC is computed over the payload and written high byte first, making the answer
			// look like an RTU frame for CheckError.
			ushort crc = CRC16.CalcCrcFast(answer, answer.Length - 2);

			answer[answer.Length - 2] = Common.HIBYTE(crc);
			answer[answer.Length - 1] = Common.LOBYTE(crc);
			if (Logging)
			{
				Logger.GetQuery(dataList.ToArray(), query.name, query.deviceObj, "Ответ", true);
			}
		}
		/// <summary>
		/// Opens a new connection to the stored endpoint, pumping the message loop with
		/// Application.DoEvents until it completes, then installs the socket through
		/// SetNetworkConnection. Any exception or missing socket gives false.
		/// </summary>
		private bool Reconnect()
		{
			try
			{
				TcpConnection tcpConnection = new TcpConnection(this._endPoint.Address.ToString(), this._endPoint.Port, this.ReceiveTimeout);
				tcpConnection.SocketConnection();
				while (!tcpConnection.Complite)
				{
					Application.DoEvents();
				}
				if (tcpConnection.Socket == null)
				{
					return false;
				}
				SetNetworkConnection(tcpConnection.Socket, this.ModbusType);
				return true;
			}
			catch
			{
				return false;
			}
		}
		private void CloseTcpClient()
		{
			if (Socket == null)
			{
				return;
			}
			this.DisableNetworkConnection();
		}

		/// <summary>
		/// Hands the query to the serial connection; a null answer waits one second and then
		/// throws, which BaseRequest counts as a failed try.
		/// </summary>
		private void WriteReadRtu(out byte[] answer,Query query)
		{
			if (Logging)
			{
				Logger.GetQuery(query.ToBytes(), query.name, query.deviceObj, "Запрос");
			}
			RtuConnection.ProcessQuery(query, out answer);
			if (Logging)
			{
				Logger.GetQuery(answer, query.name, query.deviceObj, "Ответ", true);
			}
			if (answer != null)
				return;
			Thread.Sleep(1000);
			throw new Exception(ERR_MSG_DEVICE_DOES_NOT_ANSWER);
		}
		#endregion
		#region RAISE EVENTS
		/// <summary>
		/// Инициирует события RaiseOkExchange и RaiseFailExchange
		/// </summary>
		/// <param name="query"></param>
		private void RaiseExchange(Query query)
		{
			// After a failure with retries enabled, subscribers already saw one SKIP event per
			// try; this adds the final event with the real error text.
			if (!query.error)
			{
				RaiseOkExchange(query);
			}
			else
			{
				RaiseFailExchange(query, query.errMessage);
			}
		}

		/// <summary>
		/// Вызывает событие контроллера и программы
		/// </summary>
		private void RaiseFailExchange(Query query, string errMsg)
		{
			if (FailExchange != null)
			{
				FailExchange(this, query, errMsg);
			}
		}

		/// <summary>
		/// Вызывает событие контроллера и программы
		/// </summary>
		/// <param name="query"></param>
		private void RaiseOkExchange(Query query)
		{
			if (OkExchange != null)
			{
				OkExchange(this, query);
			}
		}
		#endregion

		#region QUERYS

		/// <summary>
		/// добавляет новый элемент в очередь запросов и инициирует опрос очереди
		/// </summary>
		/// <param name="query">новый запрос</param>
		public void AddQuery(Query query)
		{
			// CheckQuery runs first; a live query with the same name is not added again, but the
			// worker is still started.
			query.CheckQuery();
			if (!IsQeryInQueue(query.name))
			{
				InsertQuery(query);
			}
			// Queries whose names start with "version on task" take a blocking path governed by
			// _flag, which starts true. On a call where it is true, the flag flips, the worker is
			// started if needed and the caller sleeps in one-second steps until VersionReadSuccess
			// or five tries. On the next such call the flag flips back, Exchange runs on the
			// calling thread and that thread is then aborted.
			if (!query.name.StartsWith("version on task"))
			{
				StartThread();
			}
			else
			{
				int cnt = 0;
				if (!_flag)
				{
					_flag = !_flag;
					Exchange();
					Thread.CurrentThread.Abort();
				}
				_flag = !_flag;
				if (!(exchange != null && exchange.ThreadState != System.Threading.ThreadState.Unstarted) || exchange.ThreadState == System.Threading.ThreadState.Stopped)
				{
					exchange = new Thread(Exchange);
					exchange.Name = "QeryQueueThread";
					exchange.Start();
				}
				if (SuspendQueries)
				{
					exchange?.Suspend();
				}
				// At least one second always passes, since the flag is checked only after each
				// sleep.
				do
				{
					Thread.Sleep(1000);
					cnt++;
				} while ((!VersionReadSuccess) && cnt < 5);
			}
		}

		private void StartThread()
		{
			// A new worker is made when there is none, the current one never started, or it has
			// stopped; a running worker picks up the new query because its inner loop rereads
			// Count.
			if (!(exchange != null && exchange.ThreadState != System.Threading.ThreadState.Unstarted) || exchange.ThreadState == System.Threading.ThreadState.Stopped)
			{
				exchange = new Thread(Exchange);
				exchange.Name = "QeryQueueThread";
				exchange.Start();
			}
			if (SuspendQueries)
			{
				exchange?.Suspend();
			}
		}
		/// <summary>
		/// Static socket registry shared by every instance; DisableNetworkConnection removes from
		/// it and ClearTcp closes all of it.
		/// </summary>
		private static List<Socket> _opendSockets=new List<Socket>();
		/// <summary>
		/// Вставляет запрос перед запросами с меньшим приоритетом
		/// </summary>
		/// <param name="query">запрос</param>
		private void InsertQuery(Query query)
		{
			// The query goes before the first entry of strictly lower priority, so equal
			// priorities keep arrival order: inserting priority 3 into 5, 3, 3, 1 gives 5, 3, 3,
			// 3, 1.
			int i;
			bool isInserted = false;
			// The worker runs through the same list, so changes to it are made under its lock.
			lock (_queryArray)
			{
				for (i = 0; i < _queryArray.Count; i++)
				{
					if (query.priority > _queryArray[i].priority)
					{
						_queryArray.Insert(i, query);
						isInserted = true;
						break;
					}
				}
				if (!isInserted)
				{
					_queryArray.Add(query);
				}
			}
		}
		#endregion

		#region THREAD
		/// <summary>
		/// Вызывает соответствующую функцию по модбас
		/// </summary>
		/// <param name="query"></param>

		private void CallMbFunc(Query query)
		{
			// Codes 1 and 2 read bits, 3, 4 and 18 read words, 5 sets a bit, 6 and 16 write. Any
			// other code throws, which the outer catch in Exchange takes, ending the worker.
			switch (query.func)
			{
				case 1:
				case 2:
					ReadBits(query);
					return;
				case 3:
				case 4:
					ReadWords(query);
					return;
				case 5:
					SetBit(query);
					return;
				case 6:
					WriteWords(query);
					return;
				case 16:
					WriteWords(query);
					return;
				case 18:
					ReadWords(query);
					return;
				default:
					throw new ApplicationException("Неизвестная функция.");
			}
		}

		/// <summary>
		/// Выполняет циклический опрос запросов
		/// </summary>
		private void Exchange()
		{
			// Start fires once per worker run. Each outer pass sweeps deleted queries, raises
			// Stop, then walks the list; the worker exits when the list is empty or a network
			// reconnect fails.
			Start?.Invoke(this);
			try
			{
				while (_queryArray.Count != 0)
				{
					if (this.CleanQuery())
					{
						break;
					}
					Stop?.Invoke(this);
					int i = 0;
					while (i < _queryArray.Count)
					{
						Query query = _queryArray[i];
						// The query's raiseSpan is slept before every entry, skipped ones
						// included.
						Thread.Sleep(query.raiseSpan);
						if (query.bDelete || query.bSuspend)
						{
						}
						else
						{
                            lock (Sinx)
                            {
                                this.CallMbFunc(query);
                            }                           
						    // The request above is sent even when bSuspendByCycle is set; the flag
						    // only skips the completion event, result and reconnect handling for
						    // this round before re-cycling.
						    if (query.bSuspendByCycle)
						    {
						        OnCycle(query);
						    }
						    else
						    {
						        // A handler that throws must not end the worker with queries still queued.
						        try
						        {
						            CompleteExchange?.Invoke(this, query);
						        }
						        catch (Exception ex)
						        {
						            Debug.Write(ex.Message);
						        }
						        QueryAsync queryAsync = query as QueryAsync;
						        if (queryAsync != null)
						        {
						            queryAsync.SetResult(!query.error);
						        }
						        OnCycle(query);
						        // A serial error reopens the port when it is open or marked
						        // invalid; any other outcome clears Invalid.
						        if (!this.NetworkEnabled && (this._rtuConnection.Opened || this._rtuConnection.Invalid) && query.error)
						        {
						            this.ReconnectComPort();
						        }
						        else
						        {
						            this._rtuConnection.Invalid = false;
						        }
						        if (query.error && this.NetworkEnabled)
						        {
						            bool reconnected = this.Reconnect();
						            if (!reconnected)
						            {
						                // If the socket cannot be restored, queries are marked and
						                // swept from the end until the last one is gone: with 3
						                // queries, oldCount runs 3, 2, 1 and the loop stops once
						                // the list is empty. A topmost message box then reports
						                // the loss and the worker ends.
						                int oldCount;
						                do
						                {
						                    oldCount = this._queryArray.Count;
						                    RemoveQuery(_queryArray[oldCount - 1].name);
						                    CleanQuery();
						                } while (0 < oldCount - 1);
						                Form f = new Form() {TopMost = true};
						                MessageBox.Show(f,
						                    "Невозможно установить соединение. Отсутствует устройство в сети. Для продолжения работы необходимо переподключиться", "Статус связи");
						                return;
						            }
						        }
						    }
                        }
					    // Entries are swept only at the top of the outer loop, so within a pass an
					    // index moves only when InsertQuery adds ahead of it.
					    i++;
					}
				}
			}
			catch (Exception e)
			{
				Debug.Write(e.Message);
			}
		}

		/// <summary>
		/// Close then open; a failed open marks the connection Invalid, which makes Exchange try
		/// again after the next serial error.
		/// </summary>
		private void ReconnectComPort()
		{
			try
			{
				this._rtuConnection.Close();
				this._rtuConnection.Open();
			}
			catch (Exception)
			{
				this._rtuConnection.Invalid = true;
			}
		}

		/// <summary>
		/// Обрабатывает цикличность запроса, если запрос циклический, то добавляет его в коней очереди, в противном случает пометка к удалению
		/// </summary>
		/// <param name="query">текущий запрос</param>
		protected void OnCycle(Query query)
		{
			lock (_queryArray)
			{
				// A query added while this one ran may have moved it, so its place is found again.
				int i = _queryArray.IndexOf(query);
				// A cyclic query is replaced by its clone, so later rounds run on the object Clone
				// returns rather than the one passed to AddQuery; a one-shot query is marked for
				// the next CleanQuery.
				if (query.bCycle)
				{
					Query q = _queryArray[i].Clone();
					this.SuspendCycle(q);
					_queryArray[i] = q;
				}
				else
				{
					query.bDelete = true;
					_queryArray[i] = query;
				}
			}
		}

		protected void SuspendCycle(Query query)
		{
			// The clone is held back while its raiseSpan window since creationTime is still open;
			// otherwise the window restarts now. With raiseSpan 500 ms, a query created 200 ms ago
			// is held, one created 600 ms ago is reset and runs normally. A zero span never holds.
			if ((query.raiseSpan.TotalMilliseconds > 0) && (query.creationTime + query.raiseSpan > DateTime.Now))
			{
				query.bSuspendByCycle = true;
			}
			else
			{
				query.creationTime = DateTime.Now;
				query.bSuspendByCycle = false;
			}
		}
		#endregion

		#region QUERIES SUPPORT

		public Query GetQuery(string name)
		{
			// Returns null when no serial connection exists, otherwise the first matching query
			// not marked deleted.
			return _rtuConnection == null ? null : _queryArray.FirstOrDefault(q => q.name == name && !q.bDelete);
		}
		private bool IsQeryInQueue(string name)
		{
			bool result;
			try
			{
				// If the worker changes the list during enumeration, Any throws
				// InvalidOperationException and the check is simply repeated.
				result = (_queryArray.Any(q => q.name == name && !q.bDelete));
			}
			catch (InvalidOperationException)
			{
				result = IsQeryInQueue(name);
			}
			return result;
		}

		public List<Query> GetQueryByExpression(string expression)
		{
			List<Query> res = new List<Query>();
			if (RtuConnection != null)
			{
				// Regex.IsMatch finds the pattern anywhere in the name, so anchors are needed for
				// whole-name matches; deleted queries are left out.
				res.AddRange(_queryArray.Where(t => Regex.IsMatch(t.name, expression) && !t.bDelete));
			}
			return res;
		}

        /// <summary>
        /// Удаляет запросы из очереди обмена
        /// </summary>
        /// <param name="name">Имя запроса для удалениия</param>
        /// <returns>true если запрос(ы) найден(ы), false если нет</returns>
        public bool RemoveQuery(string name)
        {
            // Marks every query of that name, already deleted ones included, as deleted and
            // suspended; the worker drops them in its next CleanQuery.
            Query[] removingQueries = _queryArray.Where(q => q.name == name).Select(q => q).ToArray();
            if (removingQueries.Length == 0) return false;
            foreach (Query query in removingQueries)
            {
                query.bDelete = true;
                query.bSuspend = true;
            }
            return true;
        }

        /// <summary>
        /// Полностью чистит список запросов от запросов помеченных на удаление
        /// </summary>
        /// <returns>true, если список запросов был пуст</returns>
        private bool CleanQuery()
		{
			// The result is taken before sweeping: a list holding only deleted queries returns
			// false, is emptied, and the worker's while condition then ends the loop.
			bool returnVal = _queryArray.Count == 0;
			lock (_queryArray)
			{
				for (int i = 0; i < _queryArray.Count; i++)
				{
					if (_queryArray[i].bDelete)
					{
						_queryArray.RemoveAt(i);
						i--;
					}
				}
			}
			return returnVal;
		}
		#endregion
		#region INodeSerializable Members

		public XmlElement ToXml(XmlDocument doc)
		{
			// Port is written only with a connection and Ip and TcpPort only with an endpoint;
			// FromXml reads the same element names.
			System.Xml.XmlElement modbusElement = doc.CreateElement("Modbus");

			XmlElement xmlElement2 = doc.CreateElement("Port");
			if (RtuConnection != null)
			{
				xmlElement2.InnerText = RtuConnection.PortNum.ToString();
				modbusElement.AppendChild(xmlElement2);
			}

			XmlElement beftModbusType = doc.CreateElement("ConnectionType");
			beftModbusType.InnerText = ModbusType.ToString();
			modbusElement.AppendChild(beftModbusType);

			System.Xml.XmlElement xmlElement4 = doc.CreateElement("TcpEnabled");
			xmlElement4.InnerText = NetworkEnabled.ToString();
			modbusElement.AppendChild(xmlElement4);

			if (_endPoint != null)
			{
				System.Xml.XmlElement xmlElement5 = doc.CreateElement("Ip");
				xmlElement5.InnerText = _endPoint.Address.ToString();
				modbusElement.AppendChild(xmlElement5);

				XmlElement xmlElement6 = doc.CreateElement("TcpPort");
				xmlElement6.InnerText = _endPoint.Port.ToString();
				modbusElement.AppendChild(xmlElement6);
			}

			XmlElement xmlElement7 = doc.CreateElement("Timeout");
			xmlElement7.InnerText = ReceiveTimeout.ToString();
			modbusElement.AppendChild(xmlElement7);

			var logElement = doc.CreateElement("Logging");
			logElement.InnerText = Logging.ToString();
			modbusElement.AppendChild(logElement);

			return modbusElement;
		}

		public void FromXml(XmlElement element)
		{
			// Elements may come in any order, since connecting waits until all are read; unknown
			// names are ignored. A Port element replaces the connection and opens it through the
			// setter.
			foreach (XmlElement element2 in element.ChildNodes)
			{
				switch (element2.Name)
				{
					case "Port":
						{
							try
							{
								RtuConnection = RtuConnectionResolver.CreateRtuConnectionByPortNum(Convert.ToInt32(element2.InnerText));
							}
							catch (InvalidPortException e)
							{
								throw e;
							}
							break;
						}
					case "TcpEnabled":
						{
							NetworkEnabled = bool.Parse(element2.InnerText);
							break;
						}
					case "ConnectionType":
						{
							ModbusType = GetMbTypeFromStr(element2.InnerText);
							break;
						}
					case "Ip":
						{
							_ip = element2.InnerText;
							break;
						}
					case "TcpPort":
						{
							_tcpPort = int.Parse(element2.InnerText);
							break;
						}
					case "Timeout":
						{
							ReceiveTimeout = int.Parse(element2.InnerText);
							break;
						}
					case "Logging":
						{
							this.Logging = Convert.ToBoolean(element2.InnerText);
							break;
						}
				}
			}
			// With TcpEnabled true, the saved address is dialled while pumping the message loop;
			// any failure, including a missing socket, surfaces as a new SocketException.
			if (NetworkEnabled)
			{
				try
				{
					TcpConnection tcpConnection = new TcpConnection(_ip, _tcpPort, ReceiveTimeout);
					tcpConnection.SocketConnection();
					while (!tcpConnection.Complite)
					{
						Application.DoEvents();
					}
					if (tcpConnection.Socket == null)
					{
						throw new SocketException();
					}
					SetNetworkConnection(tcpConnection.Socket, ModbusType);
				}
				catch
				{
					throw new SocketException();
				}
			}
		}

		/// <summary>
		/// Accepts the names ToXml writes from the enum; anything else falls back to ModbusRtu.
		/// </summary>
		private ModbusType GetMbTypeFromStr(string type)
		{
			switch (type)
			{
				case "ModbusRtu":
				{
					return ModbusType.ModbusRtu;
				}
				case "ModbusTcp":
				{
					return ModbusType.ModbusTcp;
				}
				case "ModbusOnTcp":
				{
					return ModbusType.ModbusOnTcp;
				}
				default:
				{
					return ModbusType.ModbusRtu;
				}
			}
		}
		#endregion
        /// <summary>
        /// Lock shared by all instances, so every CallMbFunc in Exchange runs one at a time even
        /// across different ports.
        /// </summary>
        private static readonly object Sinx = new object();
	}
}
