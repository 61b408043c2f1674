using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DataTACLib;
using ModbusLib;

namespace Tests
{
    /// <summary>
    /// Runs the ControlBoard stand-in as a user does (mono ControlBoard.exe port file) on a free
    /// port of 127.0.0.1, and writes a Config.xml that points there.
    /// </summary>
    public sealed class ControlBoardStandIn : IDisposable
    {
        public int Port { get; private set; }
        readonly Process m_process;

        public ControlBoardStandIn(string sRegisterFile = null)
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(sDir, "ControlBoard.exe"), Port, sRegisterFile ?? Path.Combine(sDir, "Board.txt")))
            { UseShellExecute = false, RedirectStandardOutput = true };
            m_process = Process.Start(info);
            if (m_process.StandardOutput.ReadLine() == null)
            {
                throw new InvalidOperationException("ControlBoard did not start");
            }
        }

        /// <summary>
        /// Writes Config.xml for this stand-in into a new folder and gives the file's path.
        /// </summary>
        public string WriteConfig(string sMore = "", string sAttributes = "")
        {
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            string sFile = Path.Combine(sDir, "Config.xml");
            File.WriteAllText(sFile, string.Format("<Root><Config ComType=\"TCP/IP\" HostAddress=\"127.0.0.1\" HostPort=\"{0}\" Address=\"1\" {1}/>{2}</Root>", Port, sAttributes, sMore));
            return sFile;
        }

        public void Dispose()
        {
            if (!m_process.HasExited)
            {
                m_process.Kill();
                m_process.WaitForExit();
            }
        }
    }

    /// <summary>
    /// Does the host program's part for a board facade: starts the link, hands the link's events to
    /// it on the test's thread and polls as the host's timer does.
    /// </summary>
    public class Host
    {
        public readonly DataTAC Board;
        public readonly List<ushort> ReadFailed = new List<ushort>();
        public readonly List<ushort> WriteFailed = new List<ushort>();
        readonly ConcurrentQueue<Action> m_arEvents = new ConcurrentQueue<Action>();

        public Host(DataTAC board)
        {
            Board = board;
        }

        public bool Start(bool bMaster = true)
        {
            if (!Board.StartComCB(bMaster))
            {
                return false;
            }
            Board.m_modbus.m_modbusEventHandler.RaiseComReadDoneEvent += (sender, e) => m_arEvents.Enqueue(() => Board.ReadDoneEvent(e.RegisterValues));
            Board.m_modbus.m_modbusEventHandler.RaiseComWriteDoneEvent += (sender, e) => m_arEvents.Enqueue(() => Board.WriteDoneEvent(e));
            Board.FactoryResetDone = DataTAC.FACTORY_RESET.DONE;
            return true;
        }

        public void Pump()
        {
            Action action;
            while (m_arEvents.TryDequeue(out action))
            {
                action();
            }
            Queue<ushort> arFailed = new Queue<ushort>();
            Board.ReadRegistersAsynchronous();
            Board.WriteRegistersAsynchronous();
            if (Board.CheckReadModbusTimeout(ref arFailed))
            {
                ReadFailed.AddRange(arFailed);
            }
            if (Board.CheckWriteModbusTimeout(ref arFailed))
            {
                WriteFailed.AddRange(arFailed);
            }
        }

        /// <summary>
        /// Polls until the condition holds; false when it does not within nMs.
        /// </summary>
        public bool PumpUntil(Func<bool> condition, int nMs = 5000)
        {
            for (DateTime timeEnd = DateTime.Now.AddMilliseconds(nMs); DateTime.Now < timeEnd; Thread.Sleep(10))
            {
                Pump();
                if (condition())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
