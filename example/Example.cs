// Does the part of the program that hosts these libraries: creates the board facade, loads
// Config.xml from its own folder, starts the link to the board, hands the link's events to the
// facade and the parameter catalogue on its own thread, polls as the host's timer does,
// identifies the board, reads the logged registers and saves the registers and the logged data
// beside itself.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using DataQCLib;
using DataTACLib;
using IxteTix;
using ModbusLib;
using TAClog;

namespace Example
{
    class Program
    {
        static int Main()
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            DataQC board = new DataQC();
            // The facade is placed in dataFunction's static field before the link starts, so the
            // dataFunction handlers run by the event queue below work with this same board.
            dataFunction.DATA_TAC = board;
            board.LoadDoc(board.GetConfigXML());
            XmlDocument docConfig = new XmlDocument();
            // Config.xml is taken from the executable's folder, not the working directory;
            // XmlDocument.Load throws when it is missing or malformed, and nothing here catches
            // that.
            docConfig.Load(Path.Combine(sDir, "Config.xml"));
            DataLog.LoadDataLogFromDoc(docConfig);
            if (!board.StartComCB())
            {
                Console.WriteLine("No link to the board at {0}:{1}", board.m_sHost, board.m_sHostPort);
                return 1;
            }
            // The link raises its events on whatever thread it uses, so the handlers only enqueue
            // an action; the loop below runs them on this thread in arrival order, so board and
            // dataFunction state is changed from one thread only.
            ConcurrentQueue<Action> arEvents = new ConcurrentQueue<Action>();
            board.m_modbus.m_modbusEventHandler.RaiseComReadDoneEvent += (sender, e) => arEvents.Enqueue(() => { board.ReadDoneEvent(e.RegisterValues); dataFunction.ReadDoneEvent(e.RegisterValues); });
            board.m_modbus.m_modbusEventHandler.RaiseComWriteDoneEvent += (sender, e) => arEvents.Enqueue(() => { board.WriteDoneEvent(e); dataFunction.WriteDoneEvent(e.Address, e.Register); });
            board.FactoryResetDone = DataTAC.FACTORY_RESET.DONE;

            // Reused on every pass and handed by ref to both timeout checks; its contents are not
            // read here.
            Queue<ushort> arFailed = new Queue<ushort>();
            // One deadline for the whole reading, not per reply: with a 20 ms sleep that is
            // roughly 250 passes before the program ends the link and returns 1.
            DateTime timeEnd = DateTime.Now.AddSeconds(5);
            while (!DataLog.ReadDataToSaveCompleted())
            {
                if (DateTime.Now > timeEnd)
                {
                    Console.WriteLine("The board does not answer at {0}:{1}", board.m_sHost, board.m_sHostPort);
                    board.EndCom();
                    return 1;
                }
                Action action;
                // Every queued reply is applied before new reads and writes are queued, so each
                // pass's requests see the latest received values.
                while (arEvents.TryDequeue(out action))
                {
                    action();
                }
                board.ReadRegistersAsynchronous();
                board.WriteRegistersAsynchronous();
                board.CheckReadModbusTimeout(ref arFailed);
                board.CheckWriteModbusTimeout(ref arFailed);
                // Logged data is requested only once the board's general data and status have both
                // been received as valid.
                if (board.HasValidGeneralDataFromBoardAsynchronous() && board.HasValidStatusFromBoardAsynchronous())
                {
                    DataLog.ReadDataToSaveIterativelly(board);
                }
                Thread.Sleep(20);
            }
            Console.WriteLine("Board ID: {0}", board.GetControlBoardCID());
            Console.WriteLine("Firmware: {0}", board.m_zalleTo.GetCurrentVS());
            Console.WriteLine("Serial number: {0}", board.m_zalleTo.GetSerialNumberFromRegistersCB());
            string sFile = Path.Combine(sDir, "Registers.csv");
            board.SaveRegisters(sFile);
            Console.WriteLine("Registers saved in {0}", sFile);
            sFile = Path.Combine(sDir, "DataLog.csv");
            // An empty string means the save succeeded; any other string is the error text printed
            // below.
            string sError = DataLog.SaveData(null, sFile, typeof(Program).Assembly.GetName().Version.ToString());
            Console.WriteLine(sError == "" ? "Logged data saved in {0}" : "Logged data not saved in {0}: {1}", sFile, sError);
            // The link is ended on the success path as well as on the timeout path.
            board.EndCom();
            return 0;
        }
    }
}
