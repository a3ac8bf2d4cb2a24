/*
 * Loads robot settings from one INI source, prints them, then builds a one-row plate of four wells
 * in memory and prints its injection plan before and after one injection. The INI path is the
 * first argument if given; otherwise Robo.ini beside the executable. The per-type inject settings
 * must be read first, because each well's assignment takes the PropInject for its sample's type.
 * PrintPlan reads only the plate's Roboinject part: the sample list and the well-sample
 * assignments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Nini.Config;

namespace RoboPropDll.Example
{
    /// <summary>
    /// Reads the robot's settings and plans the injections of a small plate. Without an argument it
    /// uses the Robo.ini copied into its output folder, so the tracked file stays unchanged.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The same IniConfigSource instance is handed to every reader below.
            IniConfigSource iniFile = new IniConfigSource(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Robo.ini"));
            PropRinse rinse = new PropRinse();
            rinse.ReadFromIni(iniFile);
            PropAspirate aspirate = new PropAspirate();
            aspirate.ReadFromIni(iniFile);
            Dictionary<enSampleType, PropInject> injects = new Dictionary<enSampleType, PropInject>();
            // Only RNA and DNA are read, so a sample of any other type would make the
            // injects[sample.Type] lookup further down throw KeyNotFoundException.
            foreach (enSampleType type in new[] { enSampleType.RNA, enSampleType.DNA })
            {
                injects[type] = new PropInject();
                injects[type].ReadFromIni(type, iniFile);
                Console.WriteLine("Inject {0}: volume {1}, impalement at {2}", type, injects[type].InjectVolume, injects[type].MountImpalementPos);
            }
            PropRobo robo = new PropRobo();
            robo.IniFile = iniFile;
            // ReadFromIni takes no argument here, so the source is assigned to IniFile before the
            // call.
            robo.ReadFromIni();
            Console.WriteLine("Rinse: {0} x {1} at velocity {2}; aspirate: velocity {3}, surplus {4}",
                rinse.Repeat, rinse.Volume, rinse.Velocity, aspirate.Velocity, aspirate.SurplusVolume);
            Console.WriteLine("Carrier adjustment: {0}, {1}; z-axis adjustment: {2} (from {3})", robo.PlateCarrier.AdjustmentPosition.X,
                robo.PlateCarrier.AdjustmentPosition.Y, robo.ZAxis.AdjustmentPosition, robo.InifilePath);

            XmlFileHeader header = new XmlFileHeader();
            // This one header object is set on both Roboinject and Roboocyte2.
            header.InitForRobo2("Example", "1.0");
            PropRoboo2 plate = new PropRoboo2
            {
                PlateInfo = new PropPlateInfo { PlateID = "Example", Rows = 1, Columns = 4 },
                Wells = new PropWellList(),
                Roboinject = new PropRoboInjectV2 { XmlHeader = header, Samples = new PropSampleList(), WellSampleInfos = new PropWellSampleInfos() },
                Roboocyte2 = new PropRoboocyte2 { XmlHeader = header, RecordingInfos = new PropRecordingInfos() }
            };
            // Sample IDs 0 and 1 are used both as SampleList keys and as constructor arguments,
            // which lets well % 2 index SampleList directly.
            plate.Roboinject.Samples.SampleList.Add(0, new PropSample(0) { Name = "RNA sample", UserID = "R1", Type = enSampleType.RNA });
            plate.Roboinject.Samples.SampleList.Add(1, new PropSample(1) { Name = "DNA sample", UserID = "D1", Type = enSampleType.DNA });
            for (int well = 0; well < 4; well++)
            {
                // Wells 0 and 2 get sample 0 (RNA), and wells 1 and 3 get sample 1 (DNA).
                PropSample sample = plate.Roboinject.Samples.SampleList[well % 2];
                plate.Wells.WellList.Add(new PropWell { Index = well, SelectedForRecording = true });
                // The key repeats the info's well index and sample ID.
                plate.Roboinject.WellSampleInfos.WellSampleInfos.Add(new WellSampleInfosKey(well, sample.ID),
                    new PropWellSampleInfo { WellIndex = well, SampleID = sample.ID, PropInject = injects[sample.Type] });
            }

            PrintPlan(plate);
            // The arguments are the well index, then the sample ID. The tests expect an injected
            // well to drop out of the plan, so the second printout should list 3 injections and
            // sample 0 going only into well 2.
            plate.Roboinject.WellSampleInfos.SetInjected(0, 0, enInjectionType.Roboinject);
            Console.WriteLine("Injected sample 0 into well 0.");
            PrintPlan(plate);
        }

        /// <summary>
        /// For each sample ID in the injection sequence, looks up the sample's tooltip text and
        /// prints it with that sample's wells and required volume.
        /// </summary>
        private static void PrintPlan(PropRoboo2 plate)
        {
            PropWellSampleInfos infos = plate.Roboinject.WellSampleInfos;
            Console.WriteLine("{0} injections left:", infos.GetNumberOfInjections());
            foreach (int sampleID in infos.GetInjectionSampleSequence())
            {
                Console.WriteLine("  {0} into wells {1}, {2} required", plate.Roboinject.Samples.SampleList[sampleID].GetToolTipText(),
                    string.Join(", ", infos.GetInjectionWellSequence(sampleID)), infos.GetRequiredVolume(sampleID));
            }
        }
    }
}
