/*
 * Pins down ZalleTo's version and serial number arithmetic. Version strings become integers by
 * weighting each dotted part, and malformed input scores zero. Serial numbers are packed into
 * 16-bit registers as one hex nibble per character, then decoded back. LookForVH reads a
 * tab-separated file to map a serial number to a hardware version, falling back to 999 per part.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class ZalleToTests
    {
        [Fact]
        public void VersionNumbersAndComparisons()
        {
            var z = new ZalleTo.ZalleTo { VER_MAJ = 1, VER_MIN = 2, VER_REV = 3, VER_BUILD = 4, BOOT_MAJ = 1, BOOT_MIN = 2, BOOT_REV = 3 };
            // 1*10000000 + 2*100000 + 3*1000 + 4 = 10203004; without the build part, 1*100000 +
            // 2*1000 + 3 = 102003; the boot version is 1*10000 + 2*100 + 3.
            Assert.Equal(10203004, ZalleTo.ZalleTo.GetNumVS("1.2.3.4"));
            Assert.Equal(102003, z.GetCurrentNumVSNoBuild());
            Assert.Equal(10203, z.GetNumVerBoot());
            Assert.Equal("1.2.3.4", z.GetCurrentVS());
            z.LAST_VERSION = "1.2.3.4";
            Assert.True(z.CheckGoodVS());
            z.LAST_VERSION = "1.2.3.5";
            Assert.False(z.CheckGoodVS());

            // 2*1000 + 3 = 2003, and 1*1000000 + 2*1000 + 3 = 1002003.
            Assert.Equal(2003, z.GetNumVH("2.3"));
            Assert.Equal(1002003, z.GetNumVH("1.2.3"));
            z.VH_CB = 23;
            Assert.Equal("2.3", z.VH);
            z.VH_MIN = "2.4";
            // True while the minimum 2.4 exceeds the current 2.3, false when they are equal.
            Assert.True(z.CheckOldVH());
            z.VH_MIN = "2.3";
            Assert.False(z.CheckOldVH());
        }

        [Fact]
        public void MalformedVersionsScoreZero()
        {
            var z = new ZalleTo.ZalleTo();
            // Three parts where four are expected give 0; with weights 100,100, "1.2" gives 1*100
            // + 2 = 102.
            Assert.Equal(0, ZalleTo.ZalleTo.GetNumVS("1.2.3"));
            Assert.Equal(102, ZalleTo.ZalleTo.GetNumVS("1.2", new List<short> { 100, 100 }));
            Assert.Equal(0, z.GetNumVH("1"));
            z.VH_CB = -1;
            Assert.Equal("0.0", z.VH);
        }

        [Fact]
        public void SerialNumbersThroughRegistersAndBack()
        {
            var z = new ZalleTo.ZalleTo();
            // Characters are taken from the end, high nibble first: 8,7,6,5 give SN1 = 0x8765,
            // 4,3,2,1 give SN2 = 0x4321, and SN3 stays 0.
            z.BuildNumberSN_CB("12345678");
            Assert.Equal(unchecked((short)0x8765), z.SN1);
            Assert.Equal(0x4321, z.SN2);
            Assert.Equal(0, z.SN3);
            Assert.Equal("12345678", z.GetSerialNumberFromRegistersCB());

            var regs = new List<ushort> { 0, 0, 0 };
            z.BuildNumberSN("ABC123456", ref regs);
            // Letters pack as hex nibbles too, and the last register keeps A in its high nibble.
            Assert.Equal(new List<ushort> { 0x6543, 0x21CB, 0xA000 }, regs);
            Assert.Equal("ABC123456", z.GetSerialNumberFromRegisters(regs));

            short nLow = 0, nHigh = 0;
            ZalleTo.ZalleTo.BuildNumberSN_AHU("2468", ref nLow, ref nHigh);
            Assert.Equal(0x8642, (ushort)nLow);
            Assert.Equal("2468", z.GetSerialNumberFromRegistersAHU(nLow, nHigh));
        }

        [Fact]
        public void ErasedRegisterEndsTheSerialNumber()
        {
            var z = new ZalleTo.ZalleTo();
            // Only 0x0012 shows in the result, its nibbles reversed into "2100".
            Assert.Equal("2100", z.GetSerialNumberFromRegisters(new List<ushort> { 0xFFFF, 0x0012 }));
        }

        [Fact]
        public void HardwareVersionFromTheSerialNumberFile()
        {
            string sFile = Path.GetTempFileName();
            File.WriteAllText(sFile, "id\tsn_edna_format\tHW_version\n1\t1001\t2.3\n2\t100123 \t3.1\n3\tx 555 \t4.0\n");
            var z = new ZalleTo.ZalleTo();
            // Trailing spaces in the file are trimmed before matching; an unknown serial gets 999
            // per part, two parts by default.
            Assert.Equal("2.3", z.LookForVH(sFile, "1001"));
            Assert.Equal("3.1", z.LookForVH(sFile, "100123"));
            Assert.Equal("1.0", z.LookForVH(sFile, "555"));
            Assert.Equal("999.999", z.LookForVH(sFile, "777"));
            Assert.Equal("999.999.999", z.LookForVH(sFile, "777", 3));
            // Without an sn_edna_format header column, even a listed serial gets the fallback.
            File.WriteAllText(sFile, "id\tserial\tHW_version\n1\t1001\t2.3\n");
            Assert.Equal("999.999", z.LookForVH(sFile, "1001"));
            File.Delete(sFile);
        }
    }
}
