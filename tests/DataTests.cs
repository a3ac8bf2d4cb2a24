/*
 * Unit tests that pin down plate-file format detection, the valve and tube log, the amplifier's
 * channel table and sample-rate rounding, and result tuples. Each test builds its own objects. The
 * format test writes three temporary files and removes them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace RoboPropDll.Tests
{
    public class CompatibilityTests
    {
        [Fact]
        public void IsFormatV1_TellsXmlPlateFilesFromV1Files()
        {
            string xml = Path.GetTempFileName();
            string v1 = Path.GetTempFileName();
            // GetTempFileName creates a zero-length file. For that file the test expects
            // IsFormatV1 to throw NullReferenceException rather than return an answer.
            string empty = Path.GetTempFileName();
            try
            {
                File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Robo2 />\n");
                // The first file begins with an XML declaration and the second with an INI-style
                // [Plate] section. Only the second is expected to count as V1.
                File.WriteAllText(v1, "[Plate]\nRows=8\n");
                Assert.False(Compatibility.IsFormatV1(xml));
                Assert.True(Compatibility.IsFormatV1(v1));
                Assert.Throws<NullReferenceException>(() => Compatibility.IsFormatV1(empty));
            }
            finally
            {
                // These deletes run even when an assertion fails, so no temporary files are left
                // behind.
                File.Delete(xml);
                File.Delete(v1);
                File.Delete(empty);
            }
        }
    }

    public class LiquidHandlingInfosTests
    {
        [Fact]
        public void Log_KeepsValvesTubesAndTheLatestValve()
        {
            LiquidHandlingInfos log = new LiquidHandlingInfos();
            Assert.Equal(LiquidHandlingInfos.INVALID_VALVE_ID, log.GetLatestOpenedValveID());

            // A second argument of -1 does not make a valve the latest opened one: the value is
            // still invalid after the next two calls. Add(4, 10) then changes it to 4.
            log.Add(3, -1);
            // Arguments are slot 2 and tube 5. GetGilsonTimeStamp(2, 5) must later find this
            // entry.
            log.AddGilsonTube(2, 5, -1);
            Assert.Equal(LiquidHandlingInfos.INVALID_VALVE_ID, log.GetLatestOpenedValveID());
            log.Add(4, 10);

            Assert.Equal(4, log.GetLatestOpenedValveID());
            List<LiquidHandlingInfo> entries = log.GetInfoForValveLog();
            Assert.Equal(3, entries.Count);
            Assert.Equal(2, entries[1].GilsonSlot);
            // Valve entries carry INVALID_SLOT_ID in GilsonSlot.
            Assert.Equal(LiquidHandlingInfos.INVALID_SLOT_ID, entries[2].GilsonSlot);
            Assert.Equal(entries[0].Timestamp, log.GetValveTimeStamp(3));
            Assert.Equal(entries[1].Timestamp, log.GetGilsonTimeStamp(2, 5));
            // Lookups that match nothing give default(DateTime) rather than throwing.
            Assert.Equal(default(DateTime), log.GetValveTimeStamp(9));
            Assert.Equal(default(DateTime), log.GetGilsonTimeStamp(2, 6));
        }

        [Fact]
        public void AppliedCompounds_StartWithTheLastEntryBeforeRecording()
        {
            LiquidHandlingInfos log = new LiquidHandlingInfos();
            log.Add(1, -1);
            log.Add(2, -1);
            log.Add(3, 7);
            log.AddGilsonTube(1, 1, 7);

            List<LiquidHandlingInfo> applied = log.GetInfoForAppliedCompounds();
            // Traced: the entries are valve 1 (-1), valve 2 (-1), valve 3 (7) and a tube (7).
            // Valve 2 is the last entry marked -1, so the list starts there. The tube's ValveID is
            // INVALID_VALVE_ID, and valve 1 is dropped.
            Assert.Equal(new[] { 2, 3, LiquidHandlingInfos.INVALID_VALVE_ID }, applied.ConvertAll(i => i.ValveID));
            applied[0].ValveID = 99;
            // Changing an entry of the returned list must not change the log, so
            // GetInfoForAppliedCompounds is expected to return copies.
            Assert.Equal(2, log.GetInfoForValveLog()[1].ValveID);

            LiquidHandlingInfos recordedOnly = new LiquidHandlingInfos();
            recordedOnly.Add(5, 1);
            // When no entry is marked -1, the list starts at the first entry.
            Assert.Equal(new[] { 5 }, recordedOnly.GetInfoForAppliedCompounds().ConvertAll(i => i.ValveID));
        }

        [Fact]
        public void RecordingFinished_ClearsTheLogButKeepsTheLatestValve_ResetClearsBoth()
        {
            LiquidHandlingInfos log = new LiquidHandlingInfos();
            log.Add(6, 1);
            // SetRecordingFinished empties the log but keeps the latest valve. Reset, further
            // down, clears both.
            log.SetRecordingFinished();
            Assert.Empty(log.GetInfoForValveLog());
            Assert.Equal(6, log.GetLatestOpenedValveID());

            log.Add(7, 2);
            log.Reset();
            Assert.Empty(log.GetInfoForValveLog());
            Assert.Equal(LiquidHandlingInfos.INVALID_VALVE_ID, log.GetLatestOpenedValveID());
        }
    }

    public class PropAmplifierTests
    {
        [Fact]
        public void InitChannels_SetsSixChannelsInIdOrder_AndCanRunAgain()
        {
            PropAmplifier amp = new PropAmplifier();
            amp.InitChannels();
            amp.ChannelInfo[PropAmplifier.CHID_UV].SampleRate = 20000;
            // Calling InitChannels a second time must rebuild the table: the rate set to 20000 is
            // back to 0, and no duplicate-key error occurs. Adding an existing ID through
            // AddChannelInfo does throw ArgumentException.
            amp.InitChannels();

            Assert.Equal(6, amp.NumAmpChannels);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, amp.ChannelInfo.Keys);
            Assert.Equal(enChannelUnit.pA, amp.ChannelInfo[PropAmplifier.CHID_IC].ChUnit);
            Assert.Equal(enChannelUnit.magic, amp.ChannelInfo[PropAmplifier.CHID_MAGIC2].ChUnit);
            Assert.Equal(PropAmplifier.CHID_US, amp.ChannelInfo[PropAmplifier.CHID_US].ID);
            Assert.Equal(0, amp.ChannelInfo[PropAmplifier.CHID_UV].SampleRate);
            Assert.Throws<ArgumentException>(() => amp.AddChannelInfo(PropAmplifier.CHID_UV, new PropChannel()));
            Assert.Equal("1,2,3,4", PropAmplifier.GetRecordingChannelsString());
        }

        [Fact]
        public void SampleRates_RoundDownToAnAllowedRate_AndGiveTheTick()
        {
            // Traced: 300 rounds down to the allowed rate 200, 50000 is capped at 20000, and 0
            // gives the smallest allowed rate, 2.
            Assert.Equal(200, PropAmplifier.GetAllowedSampleRate(300));
            Assert.Equal(20000, PropAmplifier.GetAllowedSampleRate(50000));
            Assert.Equal(2, PropAmplifier.GetAllowedSampleRate(0));
            Assert.Equal(50, new PropChannel(20000, 0, 0, 0, enChannelUnit.microV).Tick);
            // Tick divides by the sample rate, so a default PropChannel, whose rate is 0, throws
            // DivideByZeroException.
            Assert.Throws<DivideByZeroException>(() => new PropChannel().Tick);
        }
    }

    public class ResultTupleTests
    {
        [Fact]
        public void Results_CarryTheirFlagAndMessage()
        {
            Assert.True(ResultTuple.CreateOkTuple().IsOK());
            // An OK tuple carries an empty message, not null.
            Assert.Equal("", ResultTuple.CreateOkTuple().Message);
            ResultTuple fail = ResultTuple.CreateFailTuple("no plate");
            Assert.False(fail.IsOK());
            Assert.Equal("no plate", fail.Message);
        }
    }
}
