using System.IO;
using DataTACLib;
using Xunit;

namespace Tests
{
    public class DataTACLinkTests
    {
        [Fact]
        public void IdentifiesTheBoardOverTcp()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                DataTAC board = new DataTAC();
                Assert.True(board.LoadDoc(standIn.WriteConfig()));
                Host host = new Host(board);
                Assert.True(host.Start());
                Assert.True(host.PumpUntil(board.HasValidGeneralDataFromBoardAsynchronous));
                Assert.True(board.IsCommunicating());
                Assert.Equal(26007, board.GetControlBoardCID());
                Assert.Equal(DataTAC.TYPE_CB.TAC7, board.GetTypeCB());
                Assert.Equal("2.5.1.123", board.m_zalleTo.GetCurrentVS());
                Assert.Equal(10203, board.m_zalleTo.GetNumVerBoot());
                Assert.Equal("2301004567", board.m_zalleTo.GetSerialNumberFromRegistersCB());
                Assert.Equal("2.3", board.m_zalleTo.VH);
                board.EndCom();
                Assert.False(board.IsCommunicating());
            }
        }
    }
}
