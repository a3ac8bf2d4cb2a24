/*
 * Tests that settings objects read defaults from the shipped Robo.ini through Nini and write
 * changes back. xUnit creates a new instance for each test, so the constructor copies the file
 * into a fresh GUID-named temporary folder and Dispose deletes that folder. Open returns a new
 * IniConfigSource on each call. The round-trip tests write through one source and read through
 * another, so they pass only if the values reached the file on disk. The expected numbers are the
 * ones in the shipped file.
 */
using System;
using System.IO;
using Nini.Config;
using Xunit;

namespace RoboPropDll.Tests
{
    /// <summary>
    /// Each test works on its own copy of the shipped Robo.ini in a temporary folder.
    /// </summary>
    public class IniTests : IDisposable
    {
        /// <summary>
        /// A GUID folder name keeps each test's copy apart from every other test's copy.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string path;

        public IniTests()
        {
            Directory.CreateDirectory(folder);
            path = Path.Combine(folder, "Robo.ini");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Robo.ini"), path);
        }

        public void Dispose()
        {
            // The recursive delete removes the copied Robo.ini along with the folder.
            Directory.Delete(folder, true);
        }

        private IniConfigSource Open()
        {
            // A new source on each call makes every read see the file as it is on disk, not values
            // held by an earlier source.
            return new IniConfigSource(path);
        }

        [Fact]
        public void Aspirate_ReadsDefaultsAndWritesBack()
        {
            PropAspirate aspirate = new PropAspirate();
            aspirate.ReadFromIni(Open());
            Assert.Equal(2000, aspirate.PauseAfterAspiration);
            Assert.Equal(40000, aspirate.Velocity);
            Assert.Equal(50000, aspirate.SurplusVolume);

            aspirate.PauseAfterAspiration = 100;
            aspirate.Velocity = 200;
            aspirate.SurplusVolume = 300;
            // Writing through one source and reading through a new one shows that WriteToIni saved
            // the values to the file.
            aspirate.WriteToIni(Open());

            PropAspirate read = new PropAspirate();
            read.ReadFromIni(Open());
            Assert.Equal(100, read.PauseAfterAspiration);
            Assert.Equal(200, read.Velocity);
            Assert.Equal(300, read.SurplusVolume);
        }

        [Fact]
        public void Rinse_ReadsDefaultsAndWritesBack()
        {
            PropRinse rinse = new PropRinse();
            rinse.ReadFromIni(Open());
            Assert.Equal(3, rinse.Repeat);
            Assert.Equal(50000, rinse.Velocity);
            Assert.Equal(1000000, rinse.Volume);

            rinse.Repeat = 5;
            rinse.Velocity = 6;
            rinse.Volume = 7;
            rinse.WriteToIni(Open());

            PropRinse read = new PropRinse();
            read.ReadFromIni(Open());
            Assert.Equal(5, read.Repeat);
            Assert.Equal(6, read.Velocity);
            Assert.Equal(7, read.Volume);
        }

        [Fact]
        public void MissingSection_Throws()
        {
            // After this write, the file holds only an empty Rinse section. Reading aspirate
            // settings is then expected to throw NullReferenceException rather than fall back to
            // defaults.
            File.WriteAllText(path, "[Rinse]\n");
            Assert.Throws<NullReferenceException>(() => new PropAspirate().ReadFromIni(Open()));
        }

        /// <summary>
        /// Positions, velocities and volume differ by sample type. The wait, pre-pause, inject
        /// velocity and post-pause are expected to be the same for all three types.
        /// </summary>
        [Theory]
        [InlineData(enSampleType.RNA, 550, 50, 450, 50, 50000)]
        [InlineData(enSampleType.DNA, 300, 30, 550, 30, 10000)]
        [InlineData(enSampleType.Other, 350, 30, 250, 50, 30000)]
        public void Inject_ReadsTheDefaultsOfEachSampleType(enSampleType type, int impalementPos, int impalementVelocity,
            int injectionPos, int injectionVelocity, int volume)
        {
            PropInject inject = new PropInject();
            inject.ReadFromIni(type, Open());
            Assert.Equal(impalementPos, inject.MountImpalementPos);
            Assert.Equal(impalementVelocity, inject.MountImpalementVelocity);
            Assert.Equal(500, inject.WaitAfterImpalement);
            Assert.Equal(injectionPos, inject.MountInjectionPos);
            Assert.Equal(injectionVelocity, inject.MountInjectionVelocity);
            Assert.Equal(volume, inject.InjectVolume);
            Assert.Equal(500, inject.InjectPrePause);
            Assert.Equal(70000, inject.InjectVelocity);
            Assert.Equal(1000, inject.InjectPostPause);
        }

        [Fact]
        public void Inject_WritesOneSampleTypeBackAndClones()
        {
            PropInject inject = new PropInject();
            inject.ReadFromIni(enSampleType.DNA, Open());
            inject.MountImpalementPos = 1;
            inject.InjectVolume = 2;
            inject.InjectPostPause = 3;
            // Only the DNA keys are written. The unchanged DNA impalement velocity of 30 and the
            // RNA position of 550 show that other values survive the write.
            inject.WriteToIni(enSampleType.DNA, Open());

            PropInject dna = new PropInject();
            dna.ReadFromIni(enSampleType.DNA, Open());
            Assert.Equal(1, dna.MountImpalementPos);
            Assert.Equal(2, dna.InjectVolume);
            Assert.Equal(3, dna.InjectPostPause);
            Assert.Equal(30, dna.MountImpalementVelocity);
            PropInject rna = new PropInject();
            rna.ReadFromIni(enSampleType.RNA, Open());
            Assert.Equal(550, rna.MountImpalementPos);

            // Changing the clone's volume to 9 leaves dna at 2, so the clone does not share state
            // with the original.
            PropInject clone = (PropInject)dna.Clone();
            clone.InjectVolume = 9;
            Assert.Equal(1, clone.MountImpalementPos);
            Assert.Equal(2, dna.InjectVolume);
        }

        [Fact]
        public void Robo_ReadsCarrierAndZAxisAndSavesAdjustmentPositions()
        {
            PropRobo robo = new PropRobo();
            robo.IniFile = Open();
            robo.ReadFromIni();
            // InifilePath gives back the exact path the IniConfigSource was opened with.
            Assert.Equal(path, robo.InifilePath);
            Assert.Equal(123670, robo.PlateCarrier.AdjustmentPosition.X);
            Assert.Equal(59203, robo.PlateCarrier.AdjustmentPosition.Y);
            Assert.Equal(PropRobo.enSpeedSetting.Slow, robo.PlateCarrier.SpeedSetting);
            Assert.Equal(100, robo.PlateCarrier.SingleStepMovementTimerInterval);
            Assert.Equal(0, robo.ZAxis.AdjustmentPosition);

            // No write call follows. Setting the z-axis value, or assigning a new Position to the
            // carrier, is expected to save at once, as the fresh read of 42, 7 and 8 shows.
            robo.ZAxis.AdjustmentPosition = 42;
            robo.PlateCarrier.AdjustmentPosition = new BRANELORDevelopment.Instruments.Position(7, 8);

            PropRobo read = new PropRobo();
            read.IniFile = Open();
            read.ReadFromIni();
            Assert.Equal(42, read.ZAxis.AdjustmentPosition);
            Assert.Equal(7, read.PlateCarrier.AdjustmentPosition.X);
            Assert.Equal(8, read.PlateCarrier.AdjustmentPosition.Y);
        }

        [Fact]
        public void Robo_ChangingXOfTheCarrierPositionSavesNothing()
        {
            PropRobo robo = new PropRobo();
            robo.IniFile = Open();
            robo.ReadFromIni();
            // Changing X inside the existing Position does not go through the AdjustmentPosition
            // setter. Saving the z-axis on the next line is expected not to write the carrier's X
            // either, so the original 123670 is read back.
            robo.PlateCarrier.AdjustmentPosition.X = 5;
            robo.ZAxis.AdjustmentPosition = 1;

            PropRobo read = new PropRobo();
            read.IniFile = Open();
            read.ReadFromIni();
            Assert.Equal(123670, read.PlateCarrier.AdjustmentPosition.X);
        }
    }
}
