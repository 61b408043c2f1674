// Stand-in for the outside library ModbusLib (not in the repo, served by no registry): the events
// that the link raises on its own thread, written from this project's calls into it.
using System;
using System.Collections.Generic;

namespace ModbusLib
{
    public class ModbusEventHandler
    {
        public event EventHandler<ComReadDoneEventArgs> RaiseComReadDoneEvent;
        public event EventHandler<ComWriteDoneEventArgs> RaiseComWriteDoneEvent;
        public event EventHandler<ComExceptionEventArgs> RaiseComExceptionEvent;
        public event EventHandler<ComWriteMultiFromMasterEventArgs> RaiseComWriteMultiFromMasterEvent;

        internal void OnReadDone(object sender, ComReadDoneEventArgs e) { RaiseComReadDoneEvent?.Invoke(sender, e); }
        internal void OnWriteDone(object sender, ComWriteDoneEventArgs e) { RaiseComWriteDoneEvent?.Invoke(sender, e); }
        internal void OnException(object sender, ComExceptionEventArgs e) { RaiseComExceptionEvent?.Invoke(sender, e); }
        internal void OnWriteMultiFromMaster(object sender, ComWriteMultiFromMasterEventArgs e) { RaiseComWriteMultiFromMasterEvent?.Invoke(sender, e); }
    }

    /// <summary>
    /// Values received in one answer (or written by a master, in slave mode): register (4xxxx) to
    /// value.
    /// </summary>
    public class ComReadDoneEventArgs : EventArgs
    {
        public ushort Address { get; set; }
        public Dictionary<int, int> RegisterValues { get; set; }
    }

    public class ComWriteDoneEventArgs : EventArgs
    {
        public ushort Address { get; set; }
        public ushort Register { get; set; }
    }

    /// <summary>
    /// ErrorCode: -1..-9 a master's request that this slave refused (the Modbus exception code),
    /// -10 no answer in time, -11 link lost or not open, -100 - n exception n answered by a slave.
    /// </summary>
    public class ComExceptionEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }
        public string Message { get; set; }
    }

    public class ComWriteMultiFromMasterEventArgs : EventArgs
    {
        public ushort Address { get; set; }
        public ushort Register { get; set; }
        public ushort Count { get; set; }
    }
}
