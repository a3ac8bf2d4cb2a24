/*
 * Holds three aspiration settings and maps them to the "Aspirate" section of a Nini INI source.
 * ReadFromIni falls back to 2000, 40000 and 50000 for missing keys, and WriteToIni sets all three
 * values and then saves the whole file in one step.
 */
using System;
using Nini.Config;

namespace RoboPropDll
{
    public class PropAspirate
    {
        public int PauseAfterAspiration { get; set; }
        public int Velocity { get; set; }
        public Int64 SurplusVolume { get; set; }

        public void ReadFromIni(IniConfigSource iniFile)
        {
            PauseAfterAspiration = iniFile.Configs["Aspirate"].GetInt("PauseAfterAspiration", 2000);
            Velocity = iniFile.Configs["Aspirate"].GetInt("Velocity", 40000);
            SurplusVolume = iniFile.Configs["Aspirate"].GetInt("SurplusVolume", 50000);
        }

        public void WriteToIni(IniConfigSource iniFile)
        {
            iniFile.Configs["Aspirate"].Set("PauseAfterAspiration", this.PauseAfterAspiration);
            iniFile.Configs["Aspirate"].Set("Velocity", this.Velocity);
            iniFile.Configs["Aspirate"].Set("SurplusVolume", this.SurplusVolume);
            iniFile.Save();
        }
    }
}
