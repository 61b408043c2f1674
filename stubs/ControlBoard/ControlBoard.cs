// Stand-in for the control board (a device), so that the code runs on this machine: a Modbus TCP
// slave on 127.0.0.1, built on the ModbusLib stand-in's slave mode, that answers reads (functions 3
// and 4) from a register image loaded from a file of "register;value" lines and keeps what a
// master writes to it (functions 6 and 16). Registers not in the file read 0.
// Usage: ControlBoard.exe <port> <register file> [Modbus address, 1 by default]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ModbusLib;

namespace ControlBoard
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: ControlBoard.exe <port> <register file> [address]");
                return 2;
            }
            ushort nAddress = (ushort)(args.Length > 2 ? Convert.ToUInt16(args[2]) : 1);
            List<ushort> arRegisters = new List<ushort>();
            List<ushort> arValues = new List<ushort>();
            foreach (string sLine in File.ReadAllLines(args[1]))
            {
                string[] arFields = sLine.Split(';');
                if (arFields.Length >= 2 && sLine.Trim().Length > 0 && !sLine.StartsWith("#"))
                {
                    arRegisters.Add(Convert.ToUInt16(arFields[0].Trim()));
                    arValues.Add((ushort)Convert.ToInt32(arFields[1].Trim()));
                }
            }
            Modbus modbus = Modbus.CreateModbus(Modbus.ModbusType.TCPIP, false);
            modbus.SetOffsetAddress(40001);
            modbus.BuildTableSlave(nAddress, 0, 0, arRegisters, arValues);
            if (modbus.Initialize("127.0.0.1", Convert.ToInt32(args[0]), true) != 1)
            {
                Console.Error.WriteLine("ControlBoard: cannot listen on 127.0.0.1:{0}", args[0]);
                return 1;
            }
            Console.WriteLine("ControlBoard: address {0}, {1} registers, listening on 127.0.0.1:{2}", nAddress, arRegisters.Count, args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
