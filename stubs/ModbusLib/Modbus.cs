// Stand-in for the outside library ModbusLib (not in the repo, served by no registry), written
// from this project's calls into it: a Modbus link over TCP or RTU (serial port, CRC framing).
// As master it sends the queued reads (functions 3, 4) and writes (function 6) in order on its
// own thread and keeps what it received and the value of each acknowledged write; as slave it
// answers a master's reads from its table and keeps what the master writes (functions 6, 16).
// Registers are given as 4xxxx numbers; the protocol address is the register less the offset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ModbusLib
{
    public class Modbus
    {
        public enum ModbusType
        {
            UNDEFINED = -1,
            NONE = 0,
            RTU,
            TCPIP,
            SIM
        };

        const int TIMEOUT_MS = 500;

        public ModbusType m_modbusType = ModbusType.NONE;
        public ModbusEventHandler m_modbusEventHandler = new ModbusEventHandler();
        public bool MODBUS_MASTER { get; set; }
        /// <summary>
        /// Register wanted ahead of the poll order (0 when none): TreatGroupRegValRequestedBeforeRead
        /// reads it before the next group if it has not been received.
        /// </summary>
        public int REGISTER_PRIOR { get; set; }

        class Request
        {
            public byte Function;
            public ushort Address;
            public ushort Register;
            public short Count;
            public short Value;
        }

        readonly object m_lock = new object();
        readonly List<Request> m_arRequests = new List<Request>();
        Request m_requestSending = null;
        readonly Dictionary<int, short> m_mapHolding = new Dictionary<int, short>();
        readonly Dictionary<int, short> m_mapInput = new Dictionary<int, short>();
        readonly Dictionary<int, short> m_mapFromMaster = new Dictionary<int, short>();
        readonly Dictionary<int, ushort> m_mapSlaveTable = new Dictionary<int, ushort>();
        readonly List<TcpClient> m_arMasterClients = new List<TcpClient>();
        ushort m_nOffsetAddress = 0;
        ushort[] m_arSlaveAddresses = null;
        bool m_bRunning = false;
        bool m_bCommunicating = false;
        ushort m_nTransaction = 0;

        // link settings, kept for ResetCom
        string m_sHostOrPort = "";
        int m_nPortOrBaudrate = 0;
        string m_sParity = "NONE";
        string m_sStopBits = "1";
        bool m_bNoDelay = true;

        SerialPort m_serialPort = null;
        TcpClient m_tcpClient = null;
        TcpListener m_tcpListener = null;
        Stream m_stream = null;
        Thread m_thread = null;

        static int Key(ushort nAddress, ushort nRegister)
        {
            return (nAddress << 16) | nRegister;
        }

        public static Modbus CreateModbus(ModbusType modbusType, bool bMaster)
        {
            return new Modbus { m_modbusType = modbusType, MODBUS_MASTER = bMaster };
        }

        public void SetOffsetAddress(ushort nOffset)
        {
            m_nOffsetAddress = nOffset;
        }

        /// <summary>
        /// RTU: as master opens the port, as slave answers for the given addresses. 1 on success.
        /// </summary>
        public int Initialize(string sPort, int nBaudrate, string sParity, string sStopBits, ushort[] arSlaveAddresses)
        {
            m_sHostOrPort = sPort;
            m_nPortOrBaudrate = nBaudrate;
            m_sParity = sParity;
            m_sStopBits = sStopBits;
            m_arSlaveAddresses = arSlaveAddresses;
            return Open();
        }

        /// <summary>
        /// TCP: as master connects to the host, as slave listens on it. 1 on success.
        /// </summary>
        public int Initialize(string sHost, int nPort, bool bNoDelay)
        {
            m_sHostOrPort = sHost;
            m_nPortOrBaudrate = nPort;
            m_bNoDelay = bNoDelay;
            return Open();
        }

        int Open()
        {
            EndCom();
            lock (m_lock)
            {
                m_bRunning = true;
            }
            try
            {
                if (m_modbusType == ModbusType.RTU)
                {
                    StopBits stopBits = m_sStopBits == "2" ? StopBits.Two : (m_sStopBits == "1.5" ? StopBits.OnePointFive : StopBits.One);
                    m_serialPort = new SerialPort(m_sHostOrPort, m_nPortOrBaudrate, (Parity)Enum.Parse(typeof(Parity), m_sParity, true), 8, stopBits);
                    m_serialPort.ReadTimeout = m_serialPort.WriteTimeout = TIMEOUT_MS;
                    m_serialPort.Open();
                    Stream stream = m_stream = m_serialPort.BaseStream;
                    m_thread = MODBUS_MASTER ? new Thread(MasterLoop) : new Thread(() => ServeMaster(stream, false));
                }
                else if (MODBUS_MASTER)
                {
                    Connect();
                    m_thread = new Thread(MasterLoop);
                }
                else
                {
                    m_tcpListener = new TcpListener(IPAddress.Parse(m_sHostOrPort), m_nPortOrBaudrate);
                    m_tcpListener.Start();
                    m_thread = new Thread(AcceptMasters);
                }
            }
            catch (Exception)
            {
                EndCom();
                return 0;
            }
            m_thread.IsBackground = true;
            m_thread.Start();
            return 1;
        }

        void Connect()
        {
            TcpClient tcpClient = new TcpClient { NoDelay = m_bNoDelay, ReceiveTimeout = TIMEOUT_MS, SendTimeout = TIMEOUT_MS };
            tcpClient.Connect(m_sHostOrPort, m_nPortOrBaudrate);
            lock (m_lock)
            {
                if (!m_bRunning)
                {
                    tcpClient.Close();
                    throw new IOException("Link closed");
                }
                m_tcpClient = tcpClient;
                m_stream = tcpClient.GetStream();
            }
        }

        public bool IsCommunicating()
        {
            lock (m_lock)
            {
                return m_bRunning && m_bCommunicating;
            }
        }

        /// <summary>
        /// Drops what waits to be sent and opens the link again.
        /// </summary>
        public void ResetCom()
        {
            Open();
        }

        public void EndCom()
        {
            Thread thread;
            lock (m_lock)
            {
                m_bRunning = false;
                m_bCommunicating = false;
                m_arRequests.Clear();
                Monitor.PulseAll(m_lock);
                thread = m_thread;
                m_thread = null;
                m_arMasterClients.ForEach(client => client.Close());
                m_arMasterClients.Clear();
            }
            if (m_tcpListener != null)
            {
                m_tcpListener.Stop();
                m_tcpListener = null;
            }
            CloseTcpClient();
            if (m_serialPort != null)
            {
                m_serialPort.Close();
                m_serialPort = null;
            }
            m_stream = null;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(2000);
            }
        }

        void CloseTcpClient()
        {
            lock (m_lock)
            {
                if (m_tcpClient != null)
                {
                    m_tcpClient.Close();
                    m_tcpClient = null;
                    m_stream = null;
                }
            }
        }

        #region Master
        /// <summary>
        /// Queues a read of nCount registers from nStartRegister: function 3 holding, 4 input.
        /// </summary>
        public void ReadReg(ushort nAddress, ushort nStartRegister, short nCount, int nFunction)
        {
            if (nCount > 0)
            {
                Queue(new Request { Function = (byte)nFunction, Address = nAddress, Register = nStartRegister, Count = nCount });
            }
        }

        public void WriteReg(ushort nAddress, ushort nRegister, short nValue)
        {
            Queue(new Request { Function = 6, Address = nAddress, Register = nRegister, Count = 1, Value = nValue });
        }

        void Queue(Request request)
        {
            lock (m_lock)
            {
                m_arRequests.Add(request);
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>
        /// 1 when nothing waits to be sent or answered.
        /// </summary>
        public int CanSend()
        {
            lock (m_lock)
            {
                return (m_arRequests.Count == 0 && m_requestSending == null) ? 1 : 0;
            }
        }

        public bool IsWriting()
        {
            lock (m_lock)
            {
                return WriteWaits(r => true);
            }
        }

        // Under m_lock: a write that matches waits to be sent or answered.
        bool WriteWaits(Func<Request, bool> match)
        {
            return m_arRequests.Concat(new[] { m_requestSending }).Any(r => r != null && r.Function == 6 && match(r));
        }

        /// <summary>
        /// Drops the writes of this register that wait to be sent.
        /// </summary>
        public void WriteTimeout(ushort nAddress, ushort nRegister)
        {
            lock (m_lock)
            {
                m_arRequests.RemoveAll(r => r.Function == 6 && r.Address == nAddress && r.Register == nRegister);
            }
        }

        /// <summary>
        /// A register asked for through REGISTER_PRIOR and not received yet is read before the
        /// group that the caller reads next (by a master only).
        /// </summary>
        public void TreatGroupRegValRequestedBeforeRead(ushort nAddress, bool bInputRegisters, ref ushort nStartRegister, ref short nCount)
        {
            lock (m_lock)
            {
                ushort nPrior = (ushort)REGISTER_PRIOR;
                REGISTER_PRIOR = 0;
                if (MODBUS_MASTER && nPrior > 0 && !(bInputRegisters ? m_mapInput : m_mapHolding).ContainsKey(Key(nAddress, nPrior)))
                {
                    m_arRequests.Add(new Request { Function = (byte)(bInputRegisters ? 4 : 3), Address = nAddress, Register = nPrior, Count = 1 });
                    Monitor.PulseAll(m_lock);
                }
            }
        }

        void MasterLoop()
        {
            while (true)
            {
                Request request;
                lock (m_lock)
                {
                    while (m_bRunning && m_arRequests.Count == 0)
                    {
                        Monitor.Wait(m_lock);
                    }
                    if (!m_bRunning)
                    {
                        return;
                    }
                    request = m_requestSending = m_arRequests[0];
                    m_arRequests.RemoveAt(0);
                }
                EventArgs result = Exchange(request);
                lock (m_lock)
                {
                    m_requestSending = null;
                }
                Raise(result);
            }
        }

        EventArgs Exchange(Request request)
        {
            ushort nProtocolAddress = (ushort)(request.Register - m_nOffsetAddress);
            short nData = request.Function == 6 ? request.Value : request.Count;
            byte[] arRequest = { request.Function, (byte)(nProtocolAddress >> 8), (byte)nProtocolAddress, (byte)(nData >> 8), (byte)nData };
            byte[] arAnswer;
            try
            {
                if (m_stream == null && m_modbusType == ModbusType.TCPIP)
                {
                    Connect();
                }
                Stream stream = m_stream;
                if (stream == null)
                {
                    throw new IOException("Link not open");
                }
                bool bTcp = m_modbusType == ModbusType.TCPIP;
                ushort nTransaction = ++m_nTransaction;
                SendFrame(stream, bTcp, nTransaction, (byte)request.Address, arRequest);
                ushort nTransactionAnswer;
                byte nUnit;
                do
                {
                    arAnswer = ReceiveFrame(stream, bTcp, true, out nTransactionAnswer, out nUnit);
                }
                while (bTcp && nTransactionAnswer != nTransaction);
            }
            catch (Exception e)
            {
                bool bTimeout = e is TimeoutException || (e.InnerException is SocketException && ((SocketException)e.InnerException).SocketErrorCode == SocketError.TimedOut);
                lock (m_lock)
                {
                    m_bCommunicating = false;
                }
                if (m_modbusType == ModbusType.TCPIP)
                {
                    CloseTcpClient();
                }
                else if (m_serialPort != null && m_serialPort.IsOpen)
                {
                    m_serialPort.DiscardInBuffer();
                }
                return new ComExceptionEventArgs { ErrorCode = bTimeout ? -10 : -11, Message = e.Message };
            }

            lock (m_lock)
            {
                m_bCommunicating = true;
                if (arAnswer[0] == (request.Function | 0x80))
                {
                    return new ComExceptionEventArgs { ErrorCode = -100 - arAnswer[1], Message = string.Format("Slave {0} exception {1} to function {2} at {3}", request.Address, arAnswer[1], request.Function, request.Register) };
                }
                if (request.Function == 6)
                {
                    m_mapHolding[Key(request.Address, request.Register)] = request.Value;
                    return new ComWriteDoneEventArgs { Address = request.Address, Register = request.Register };
                }
                Dictionary<int, short> mapReceived = request.Function == 4 ? m_mapInput : m_mapHolding;
                Dictionary<int, int> mapRegisterValues = new Dictionary<int, int>();
                for (int i = 0; i < request.Count && 3 + 2 * i < arAnswer.Length; i++)
                {
                    ushort nRegister = (ushort)(request.Register + i);
                    short nValue = (short)((arAnswer[2 + 2 * i] << 8) | arAnswer[3 + 2 * i]);
                    mapReceived[Key(request.Address, nRegister)] = nValue;
                    mapRegisterValues[nRegister] = nValue;
                }
                return new ComReadDoneEventArgs { Address = request.Address, RegisterValues = mapRegisterValues };
            }
        }

        void Raise(EventArgs e)
        {
            if (e is ComReadDoneEventArgs)
            {
                m_modbusEventHandler.OnReadDone(this, (ComReadDoneEventArgs)e);
            }
            else if (e is ComWriteDoneEventArgs)
            {
                m_modbusEventHandler.OnWriteDone(this, (ComWriteDoneEventArgs)e);
            }
            else if (e is ComExceptionEventArgs)
            {
                m_modbusEventHandler.OnException(this, (ComExceptionEventArgs)e);
            }
            else if (e is ComWriteMultiFromMasterEventArgs)
            {
                m_modbusEventHandler.OnWriteMultiFromMaster(this, (ComWriteMultiFromMasterEventArgs)e);
            }
        }
        #endregion

        #region Received values
        /// <summary>
        /// False when the register was not received. bFromMaster reads what a master wrote (slave
        /// mode); bCheckWriting gives a miss while a write of the register waits.
        /// </summary>
        public bool GetRegisterValueReceived(ushort nAddress, ushort nRegister, ref short nValue, bool bFromMaster, bool bCheckWriting)
        {
            lock (m_lock)
            {
                if (bCheckWriting && WriteWaits(r => r.Address == nAddress && r.Register == nRegister))
                {
                    return false;
                }
                return (bFromMaster ? m_mapFromMaster : m_mapHolding).TryGetValue(Key(nAddress, nRegister), out nValue);
            }
        }

        public bool GetInputValueReceived(ushort nAddress, ushort nRegister, ref short nValue, bool bFromMaster)
        {
            lock (m_lock)
            {
                return (bFromMaster ? m_mapFromMaster : m_mapInput).TryGetValue(Key(nAddress, nRegister), out nValue);
            }
        }

        public void RemoveRegisterValueReceived(ushort nAddress, ushort nRegister)
        {
            lock (m_lock)
            {
                m_mapHolding.Remove(Key(nAddress, nRegister));
            }
        }

        public void ResetReceivedValues()
        {
            lock (m_lock)
            {
                m_mapHolding.Clear();
                m_mapInput.Clear();
                m_mapFromMaster.Clear();
            }
        }

        /// <summary>
        /// The received holding registers in the range, register to value; null when none was
        /// received.
        /// </summary>
        public Dictionary<int, int> GetValuesRange(ushort nAddress, ushort nStartRegister, int nCount)
        {
            Dictionary<int, int> mapValues = new Dictionary<int, int>();
            lock (m_lock)
            {
                for (int nRegister = nStartRegister; nRegister < nStartRegister + nCount; nRegister++)
                {
                    short nValue;
                    if (m_mapHolding.TryGetValue(Key(nAddress, (ushort)nRegister), out nValue))
                    {
                        mapValues.Add(nRegister, nValue);
                    }
                }
            }
            return mapValues.Count > 0 ? mapValues : null;
        }
        #endregion

        #region Slave
        /// <summary>
        /// Copies the registers and values into the table that a master's reads are answered from
        /// (registers not in it read 0).
        /// </summary>
        public void BuildTableSlave(ushort nAddress, ushort nStartRegister, short nCount, List<ushort> arRegisters, List<ushort> arValues)
        {
            lock (m_lock)
            {
                for (int i = 0; i < arRegisters.Count && i < arValues.Count; i++)
                {
                    m_mapSlaveTable[Key(nAddress, arRegisters[i])] = arValues[i];
                }
            }
        }

        void AcceptMasters()
        {
            TcpListener tcpListener = m_tcpListener;
            while (true)
            {
                TcpClient tcpClient;
                try
                {
                    tcpClient = tcpListener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // listener stopped
                }
                lock (m_lock)
                {
                    m_arMasterClients.Add(tcpClient);
                }
                new Thread(() => ServeMaster(tcpClient.GetStream(), true)) { IsBackground = true }.Start();
            }
        }

        void ServeMaster(Stream stream, bool bTcp)
        {
            while (m_bRunning)
            {
                try
                {
                    ushort nTransaction;
                    byte nUnit;
                    byte[] arRequest = ReceiveFrame(stream, bTcp, false, out nTransaction, out nUnit);
                    if (!bTcp && (m_arSlaveAddresses == null || !m_arSlaveAddresses.Contains(nUnit)))
                    {
                        continue;
                    }
                    SendFrame(stream, bTcp, nTransaction, nUnit, AnswerMaster(nUnit, arRequest));
                }
                catch (TimeoutException)
                {
                    // serial line idle
                }
                catch (Exception)
                {
                    if (bTcp || m_serialPort == null || !m_serialPort.IsOpen)
                    {
                        return; // master gone or link closed
                    }
                }
            }
        }

        byte[] AnswerMaster(byte nUnit, byte[] arRequest)
        {
            byte nFunction = arRequest[0];
            ushort nStart = (ushort)((arRequest[1] << 8) | arRequest[2]);
            ushort nCount = (ushort)(nFunction == 6 ? 1 : (arRequest[3] << 8) | arRequest[4]);
            if (nFunction == 3 || nFunction == 4)
            {
                if (nCount < 1 || nCount > 125)
                {
                    return Refuse(nFunction, 3);
                }
                byte[] arAnswer = new byte[2 + 2 * nCount];
                arAnswer[0] = nFunction;
                arAnswer[1] = (byte)(2 * nCount);
                lock (m_lock)
                {
                    m_bCommunicating = true;
                    for (int i = 0; i < nCount; i++)
                    {
                        ushort nValue;
                        m_mapSlaveTable.TryGetValue(Key(nUnit, (ushort)(nStart + i + m_nOffsetAddress)), out nValue);
                        arAnswer[2 + 2 * i] = (byte)(nValue >> 8);
                        arAnswer[3 + 2 * i] = (byte)nValue;
                    }
                }
                return arAnswer;
            }
            if (nFunction != 6 && nFunction != 16)
            {
                return Refuse(nFunction, 1);
            }
            if (nFunction == 16 && (nCount < 1 || nCount > 123 || arRequest.Length != 6 + 2 * nCount || arRequest[5] != 2 * nCount))
            {
                return Refuse(nFunction, 3);
            }
            Dictionary<int, int> mapRegisterValues = new Dictionary<int, int>();
            lock (m_lock)
            {
                m_bCommunicating = true;
                for (int i = 0; i < nCount; i++)
                {
                    int nIndex = nFunction == 6 ? 3 : 6 + 2 * i;
                    ushort nRegister = (ushort)(nStart + i + m_nOffsetAddress);
                    ushort nValue = (ushort)((arRequest[nIndex] << 8) | arRequest[nIndex + 1]);
                    m_mapSlaveTable[Key(nUnit, nRegister)] = nValue;
                    m_mapFromMaster[Key(nUnit, nRegister)] = (short)nValue;
                    mapRegisterValues[nRegister] = (short)nValue;
                }
            }
            Raise(new ComReadDoneEventArgs { Address = nUnit, RegisterValues = mapRegisterValues });
            if (nFunction == 16)
            {
                Raise(new ComWriteMultiFromMasterEventArgs { Address = nUnit, Register = (ushort)(nStart + m_nOffsetAddress), Count = nCount });
                return arRequest.Take(5).ToArray();
            }
            return arRequest;
        }

        byte[] Refuse(byte nFunction, byte nExceptionCode)
        {
            Raise(new ComExceptionEventArgs { ErrorCode = -nExceptionCode, Message = string.Format("Master 0x{0:X2} error", nFunction) });
            return new byte[] { (byte)(nFunction | 0x80), nExceptionCode };
        }
        #endregion

        #region Framing
        static void SendFrame(Stream stream, bool bTcp, ushort nTransaction, byte nUnit, byte[] arPdu)
        {
            List<byte> arFrame = new List<byte>();
            if (bTcp)
            {
                arFrame.AddRange(new byte[] { (byte)(nTransaction >> 8), (byte)nTransaction, 0, 0, (byte)((arPdu.Length + 1) >> 8), (byte)(arPdu.Length + 1), nUnit });
                arFrame.AddRange(arPdu);
            }
            else
            {
                arFrame.Add(nUnit);
                arFrame.AddRange(arPdu);
                ushort nCrc = Crc16(arFrame);
                arFrame.Add((byte)nCrc);
                arFrame.Add((byte)(nCrc >> 8));
            }
            stream.Write(arFrame.ToArray(), 0, arFrame.Count);
            stream.Flush();
        }

        /// <summary>
        /// Reads one frame and gives its PDU (function code and data). Over RTU the length follows
        /// from the function code, read as an answer (bAnswer) or as a request.
        /// </summary>
        static byte[] ReceiveFrame(Stream stream, bool bTcp, bool bAnswer, out ushort nTransaction, out byte nUnit)
        {
            nTransaction = 0;
            if (bTcp)
            {
                byte[] arHeader = ReadExactly(stream, 7);
                nTransaction = (ushort)((arHeader[0] << 8) | arHeader[1]);
                nUnit = arHeader[6];
                return ReadExactly(stream, ((arHeader[4] << 8) | arHeader[5]) - 1);
            }
            List<byte> arFrame = new List<byte>(ReadExactly(stream, 2));
            byte nFunction = arFrame[1];
            if ((nFunction & 0x80) != 0)
            {
                arFrame.AddRange(ReadExactly(stream, 1));
            }
            else if (bAnswer && (nFunction == 3 || nFunction == 4))
            {
                byte[] arByteCount = ReadExactly(stream, 1);
                arFrame.AddRange(arByteCount);
                arFrame.AddRange(ReadExactly(stream, arByteCount[0]));
            }
            else if (!bAnswer && nFunction == 16)
            {
                byte[] arHeader = ReadExactly(stream, 5);
                arFrame.AddRange(arHeader);
                arFrame.AddRange(ReadExactly(stream, arHeader[4]));
            }
            else
            {
                arFrame.AddRange(ReadExactly(stream, 4));
            }
            byte[] arCrc = ReadExactly(stream, 2);
            ushort nCrc = Crc16(arFrame);
            if (arCrc[0] != (byte)nCrc || arCrc[1] != (byte)(nCrc >> 8))
            {
                throw new IOException("CRC error");
            }
            nUnit = arFrame[0];
            return arFrame.Skip(1).ToArray();
        }

        static byte[] ReadExactly(Stream stream, int nLength)
        {
            byte[] arBytes = new byte[Math.Max(0, nLength)];
            for (int nRead = 0, n; nRead < arBytes.Length; nRead += n)
            {
                n = stream.Read(arBytes, nRead, arBytes.Length - nRead);
                if (n <= 0)
                {
                    throw new IOException("Connection closed");
                }
            }
            return arBytes;
        }

        static ushort Crc16(List<byte> arBytes)
        {
            ushort nCrc = 0xFFFF;
            foreach (byte b in arBytes)
            {
                nCrc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    nCrc = (nCrc & 1) != 0 ? (ushort)((nCrc >> 1) ^ 0xA001) : (ushort)(nCrc >> 1);
                }
            }
            return nCrc;
        }
        #endregion
    }
}
