/*
 * Rinse settings are loaded from and saved to the ini file's "Rinse" section, defaulting to 3,
 * 50000 and 1000000 when a key is absent; WriteToIni saves the file after setting them.
 */
using Nini.Config;

namespace RoboPropDll
{
    public class PropRinse
    {
        public int Repeat { get; set; }
        public int Velocity { get; set; }
        public long Volume { get; set; }

        public void ReadFromIni(IniConfigSource iniFile)
        {
            Repeat = iniFile.Configs["Rinse"].GetInt("Repeat", 3);
            Velocity = iniFile.Configs["Rinse"].GetInt("Velocity", 50000);
            Volume = iniFile.Configs["Rinse"].GetInt("Volume", 1000000);
        }

        public void WriteToIni(IniConfigSource iniFile)
        {
            iniFile.Configs["Rinse"].Set("Repeat", Repeat);
            iniFile.Configs["Rinse"].Set("Velocity", Velocity);
            iniFile.Configs["Rinse"].Set("Volume", Volume);
            iniFile.Save();
        }
    }
}
