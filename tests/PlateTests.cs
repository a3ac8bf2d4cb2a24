/*
 * Tests the in-memory plate model. This covers well-sample assignments keyed by well and sample,
 * with injection planning and volumes; well selection and recording; recording counts and IV-curve
 * IDs; leak-info copies; the sample list; and the plate header and info. Plan builds the fixture
 * for the assignment tests: sample 1 at volume 50 in wells 2 and 0, and sample 0 at volume 10 in
 * wells 0 and 1. The assignments are added out of order, so sorted results show that the planning
 * methods do the sorting. Event tests collect the event arguments in lists and check them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace RoboPropDll.Tests
{
    public class PropWellSampleInfosTests
    {
        /// <summary>
        /// Insertion order is (2,1), (0,1), (0,0), (1,0), so no expected ordering comes from the
        /// dictionary itself.
        /// </summary>
        private static PropWellSampleInfos Plan()
        {
            PropInject small = new PropInject { InjectVolume = 10 };
            PropInject large = new PropInject { InjectVolume = 50 };
            PropWellSampleInfos infos = new PropWellSampleInfos();
            Assign(infos, 2, 1, large);
            Assign(infos, 0, 1, large);
            Assign(infos, 0, 0, small);
            Assign(infos, 1, 0, small);
            return infos;
        }

        private static void Assign(PropWellSampleInfos infos, int wellIndex, int sampleID, PropInject inject)
        {
            // Both the key and the info carry the well and sample, so lookups by key and reads of
            // the info agree.
            PropWellSampleInfo info = new PropWellSampleInfo { WellIndex = wellIndex, SampleID = sampleID, PropInject = inject };
            infos.WellSampleInfos.Add(new WellSampleInfosKey(wellIndex, sampleID), info);
        }

        [Fact]
        public void Planning_GivesSamplesPerWellVolumesSequencesAndCounts()
        {
            PropWellSampleInfos infos = Plan();

            // Well 0 holds samples 0 and 1, which are returned in ascending ID order.
            Assert.Equal(new[] { 0, 1 }, infos.GetSampleIDs(0));
            Assert.Equal(2, infos.GetSamplesCount(0));
            Assert.Equal(2, infos.GetSampleInfos(0).Count);
            Assert.Equal(new[] { 0, 1 }, infos.GetInjectionSampleSequence());
            Assert.Equal(new[] { 0, 2 }, infos.GetInjectionWellSequence(1));
            // Sample 1 goes into two wells at 50 each, so it needs 2 × 50 = 100 in total, and its
            // first well needs 50.
            Assert.Equal(100, infos.GetRequiredVolume(1));
            Assert.Equal(50, infos.GetVolumeOfFirstWell(1));
            // Four assignments, none injected, give 4 injections.
            Assert.Equal(4, infos.GetNumberOfInjections());
        }

        [Fact]
        public void GetVolume_AddsWellsBelowTheMaximum_ButNeverLessThanTheExtra()
        {
            PropWellSampleInfos infos = Plan();
            // Sample 1's wells need 50 each. With a maximum of 200, both wells count (100 + extra
            // 5 = 105). With 100, one well counts (50 + 5 = 55). With 50, no well counts and only
            // the extra 5 remains.
            Assert.Equal(105, infos.GetVolume(1, 200, 5));
            Assert.Equal(55, infos.GetVolume(1, 100, 5));
            Assert.Equal(5, infos.GetVolume(1, 50, 5));
        }

        [Fact]
        public void SetInjected_TakesTheWellOutOfThePlan_AndRaisesEvtInjected()
        {
            PropWellSampleInfos infos = Plan();
            List<PropWellSampleInfos.EvtInjectedEventArgs> events = new List<PropWellSampleInfos.EvtInjectedEventArgs>();
            infos.EvtInjected += (sender, e) => events.Add(e);

            // Marks sample 1 as injected in well 0 by hand.
            infos.SetInjected(0, 1, enInjectionType.Manual);

            Assert.True(infos.IsInjected(0, 1));
            Assert.True(infos.IsInjected(1));
            // The one-argument form is expected to be true for sample 1, which is injected in well
            // 0, and false for sample 0, which is injected nowhere.
            Assert.False(infos.IsInjected(0));
            Assert.True(infos.IsAtLeastOneSampleInjected());
            Assert.True(infos.IsAtLeastOneSampleInjectedInWell(0));
            Assert.False(infos.IsAtLeastOneSampleInjectedInWell(2));
            // Well 0 still waits for sample 0.
            Assert.Single(infos.GetSampleInfosNotInjected(0));
            // The injected well leaves the plan: sample 1 now goes only into well 2, needs 50, and
            // the total drops from 4 injections to 3.
            Assert.Equal(new[] { 2 }, infos.GetInjectionWellSequence(1));
            Assert.Equal(50, infos.GetRequiredVolume(1));
            Assert.Equal(3, infos.GetNumberOfInjections());
            Assert.Single(events);
            Assert.Equal(0, events[0].WellIndex);
            Assert.True(events[0].Injected);
            Assert.Equal(enInjectionType.Manual, events[0].InjectionType);
            // Well 5 has no assignment for sample 1, so the key lookup throws.
            Assert.Throws<KeyNotFoundException>(() => infos.SetInjected(5, 1, enInjectionType.Manual));

            // ClearInjected resets every injection type to Undefined and raises EvtInjected again,
            // this time with Injected false.
            infos.ClearInjected();
            Assert.False(infos.IsAtLeastOneSampleInjected());
            Assert.Equal(enInjectionType.Undefined, infos.WellSampleInfos[new WellSampleInfosKey(0, 1)].InjectionType);
            Assert.Equal(2, events.Count);
            Assert.False(events[1].Injected);
        }

        [Fact]
        public void Clearing_RemovesAssignments_AndOnlyClearSampleInWellsRaisesEvtClearSample()
        {
            PropWellSampleInfos infos = Plan();
            List<int> clearedWells = new List<int>();
            infos.EvtClearSample += (sender, e) => clearedWells.Add(e.WellIndex);

            // ClearSamples takes a well index. It removes well 1's sample 0 without raising an
            // event.
            infos.ClearSamples(1);
            Assert.Equal(0, infos.GetSamplesCount(1));
            Assert.Empty(clearedWells);

            // ClearSampleInWells takes a sample ID. It removes sample 1 from wells 0 and 2 and
            // raises one event per well, in that order.
            infos.ClearSampleInWells(1);
            Assert.Equal(new[] { 0, 2 }, clearedWells);
            Assert.Equal(new[] { 0 }, infos.GetInjectionSampleSequence());

            // Reset removes every assignment.
            infos.Reset();
            Assert.Equal(0, infos.GetNumberOfInjections());
        }
    }

    public class PropWellListTests
    {
        [Fact]
        public void Wells_AreSelectedAndRecorded_WithEvtRecorded()
        {
            PropWellList wells = new PropWellList();
            for (int i = 0; i < 3; i++)
            {
                wells.WellList.Add(new PropWell { Index = i });
            }
            List<int> recorded = new List<int>();
            wells.EvtRecorded += (sender, e) => recorded.Add(e.WellIndex);

            wells.SetSelectedForRecording(0);
            wells.SetSelectedForRecording(2);
            wells.SetRecorded(0);
            // An index with no well is ignored: there is no exception, no event, and the well is
            // not marked recorded.
            wells.SetRecorded(5);

            Assert.True(wells.IsSelectedForRecording(2));
            Assert.False(wells.IsSelectedForRecording(1));
            Assert.True(wells.IsRecorded(0));
            Assert.False(wells.IsRecorded(5));
            Assert.Equal(new[] { 0 }, recorded);
            Assert.Equal(new[] { 0, 2 }, wells.GetSelectedForRecording());
            Assert.Equal(new[] { 0 }, wells.GetRecorded());
            // Only wells that are selected and not yet recorded count. Well 1 was never selected,
            // so only well 2 is listed.
            Assert.Equal(new[] { 2 }, wells.GetNotRecorded());
        }
    }

    public class PropRecordingInfosTests
    {
        [Fact]
        public void Recordings_AreCountedPerWell_AndGiveTheNextIVCurveID()
        {
            PropRecordingInfos recordings = new PropRecordingInfos();
            // With no recordings, the next IV-curve ID is 0.
            Assert.Equal(0, recordings.GetNextIVCurveID());
            Assert.True(recordings.AddNewWell(4));
            PropRecordingInfo first = new PropRecordingInfo { IsIVCurve = true, IVCurveID = 3 };
            recordings.AddRecording(4, first);
            // AddNewWell returns false for a well that already exists.
            Assert.False(recordings.AddNewWell(4));
            recordings.AddRecording(4, new PropRecordingInfo { IsIVCurve = false, IVCurveID = 9 });
            recordings.AddNewWell(1);
            recordings.AddRecording(1, new PropRecordingInfo { IsIVCurve = true, IVCurveID = 0 });

            Assert.Equal(3, recordings.GetRecordingCount());
            Assert.Equal(2, recordings.GetRecordingCountForWell(4));
            Assert.Same(first, recordings.GetRecordingInfo(4, 0));
            // The highest IV-curve ID is 3, so the next is 3 + 1 = 4. The recording with 9 is not
            // an IV curve, so it is ignored.
            Assert.Equal(4, recordings.GetNextIVCurveID());
            // Well 2 was never added through AddNewWell, so adding a recording to it throws.
            Assert.Throws<KeyNotFoundException>(() => recordings.AddRecording(2, new PropRecordingInfo()));
        }

        [Fact]
        public void LeakSubtractionInfoCopy_IsIndependent()
        {
            LeakSubtractionInfo leak = new LeakSubtractionInfo { Enabled = true, HoldingVoltage = -60, LeakSweeps = 8, Type = enLeakType.Alternate };
            // The copy takes every field, and changing its LeakSweeps leaves the original's 8
            // unchanged.
            LeakSubtractionInfo copy = leak.Copy();
            copy.LeakSweeps = 2;

            Assert.True(copy.Enabled);
            Assert.Equal(-60, copy.HoldingVoltage);
            Assert.Equal(enLeakType.Alternate, copy.Type);
            Assert.Equal(8, leak.LeakSweeps);
        }
    }

    public class PropSampleListTests
    {
        [Fact]
        public void FirstDefinedSample_IsTheFirstWithAUserID_AndTheToolTipNamesIt()
        {
            PropSampleList samples = new PropSampleList();
            samples.SampleList.Add(0, new PropSample(0));
            // A sample without a UserID does not count as defined, which gives -1.
            Assert.Equal(-1, samples.GetFirstDefinedSampleID());

            samples.SampleList.Add(1, new PropSample(1) { Name = "A", UserID = "7" });
            Assert.Equal(1, samples.GetFirstDefinedSampleID());
            // The tooltip format is "Name, ID: UserID".
            Assert.Equal("A, ID: 7", samples.SampleList[1].GetToolTipText());
        }
    }

    public class PlateFileTests
    {
        [Fact]
        public void HeaderAndPlateInfo_JoinInARobo2Plate()
        {
            XmlFileHeader header = new XmlFileHeader();
            // InitForRobo2 is expected to set the file type to Robo2Plate, the file version to 1,
            // and the given program name and version.
            header.InitForRobo2("Robo", "2.1");
            PropRoboo2 plate = new PropRoboo2
            {
                PlateInfo = new PropPlateInfo { Rows = 8, Columns = 12 },
                Roboocyte2 = new PropRoboocyte2 { XmlHeader = header, RecordingInfos = new PropRecordingInfos() }
            };

            Assert.Equal(XMLFileType.Robo2Plate, plate.Roboocyte2.XmlHeader.FileType);
            Assert.Equal(1, plate.Roboocyte2.XmlHeader.FileVersion);
            Assert.Equal("Robo", plate.Roboocyte2.XmlHeader.Program);
            Assert.Equal("2.1", plate.Roboocyte2.XmlHeader.ProgramVersion);
            // A new PropPlateInfo is expected to default to PLATE_INJECTED_WITH_ROBOINJECT, to get
            // a non-empty guid, and to format its date with Date.ToString().
            Assert.Equal(PropPlateInfo.PLATE_INJECTED_WITH_ROBOINJECT, plate.PlateInfo.RoboInjectManual);
            Assert.NotEqual(Guid.Empty, plate.PlateInfo.guid);
            Assert.Equal(plate.PlateInfo.Date.ToString(), plate.PlateInfo.GetDateString());
        }
    }
}
