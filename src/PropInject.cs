/*
 * Holds the manipulator and syringe-pump parameters for one micro-injection: impale, wait, move to
 * the injection position, pause, inject, pause. ReadFromIni fills them from the ini section named
 * after the sample type. It uses type-specific defaults for six values and shared defaults for the
 * two pauses and the inject velocity. WriteToIni writes all nine values back to that section and
 * saves the file. Each well-sample entry in PropWellSampleInfos holds one instance, and its volume
 * methods add up the InjectVolume values.
 */
using System;
using System.Linq;
using YAXLib;
using Nini.Config;

namespace RoboPropDll
{
    public class PropInject : ICloneable
    {
        //  mount manipulator to impalement the cell
        public int MountImpalementPos { get; set; }
        public int MountImpalementVelocity { get; set; }
        
        // wait a little before micro-injection
        public int WaitAfterImpalement { get; set; }

        //  mount manipulator to position for injection
        //  (for regular injections this takes into account the sample volume)
        public int MountInjectionPos { get; set; }
        public int MountInjectionVelocity { get; set; }

        //  inject liquid
        public int InjectVolume { get; set; }
        public int InjectVelocity { get; set; }

        // time interval between before-injection-move-the-mount and
        // start-the-syring-pump-to-inject operations
        public int InjectPrePause { get; set; }

        // time interval between stop-the-pump and
        // un-mount operations
        public int InjectPostPause { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, but every property is an int, so the clone does not share
        /// state with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        // read settings from ini file
        public void ReadFromIni(enSampleType st, IniConfigSource iniFile)
        {
            // For sample types other than RNA, DNA and Other, none of the six values in these
            // branches is read, and the object keeps whatever it already held.
            if (st == enSampleType.RNA)
            {
                MountImpalementPos = iniFile.Configs[st.ToString()].GetInt("MountImpalementPos", 550);
                MountImpalementVelocity = iniFile.Configs[st.ToString()].GetInt("MountImpalementVelocity", 50);
                WaitAfterImpalement = iniFile.Configs[st.ToString()].GetInt("WaitAfterImpalement", 500);
                MountInjectionPos = iniFile.Configs[st.ToString()].GetInt("MountInjectionPos", 450);
                MountInjectionVelocity = iniFile.Configs[st.ToString()].GetInt("MountInjectionVelocity", 50);
                InjectVolume = iniFile.Configs[st.ToString()].GetInt("InjectVolume", 50000);
            }
            else if (st == enSampleType.DNA)
            {
                MountImpalementPos = iniFile.Configs[st.ToString()].GetInt("MountImpalementPos", 300);
                MountImpalementVelocity = iniFile.Configs[st.ToString()].GetInt("MountImpalementVelocity", 30);
                WaitAfterImpalement = iniFile.Configs[st.ToString()].GetInt("WaitAfterImpalement", 500);
                MountInjectionPos = iniFile.Configs[st.ToString()].GetInt("MountInjectionPos", 550);
                MountInjectionVelocity = iniFile.Configs[st.ToString()].GetInt("MountInjectionVelocity", 30);
                InjectVolume = iniFile.Configs[st.ToString()].GetInt("InjectVolume", 10000);
            }
            else if (st == enSampleType.Other)
            {
                MountImpalementPos = iniFile.Configs[st.ToString()].GetInt("MountImpalementPos", 350);
                MountImpalementVelocity = iniFile.Configs[st.ToString()].GetInt("MountImpalementVelocity", 30);
                WaitAfterImpalement = iniFile.Configs[st.ToString()].GetInt("WaitAfterImpalement", 500);
                MountInjectionPos = iniFile.Configs[st.ToString()].GetInt("MountInjectionPos", 250);
                MountInjectionVelocity = iniFile.Configs[st.ToString()].GetInt("MountInjectionVelocity", 50);
                InjectVolume = iniFile.Configs[st.ToString()].GetInt("InjectVolume", 30000);
            }

            // Read for every sample type; only these three share one default across all types.
            InjectPrePause = iniFile.Configs[st.ToString()].GetInt("InjectPrePause", 500);
            InjectVelocity = iniFile.Configs[st.ToString()].GetInt("InjectVelocity", 70000);
            InjectPostPause = iniFile.Configs[st.ToString()].GetInt("InjectPostPause", 1000);
        }
                
        // write settings to ini file
        public void WriteToIni(enSampleType st, IniConfigSource iniFile)
        {
            iniFile.Configs[st.ToString()].Set("MountImpalementPos", MountImpalementPos);
            iniFile.Configs[st.ToString()].Set("MountImpalementVelocity", MountImpalementVelocity);
            iniFile.Configs[st.ToString()].Set("WaitAfterImpalement", WaitAfterImpalement);
            iniFile.Configs[st.ToString()].Set("MountInjectionPos", MountInjectionPos);
            iniFile.Configs[st.ToString()].Set("MountInjectionVelocity", MountInjectionVelocity);
            iniFile.Configs[st.ToString()].Set("InjectPrePause", InjectPrePause);
            iniFile.Configs[st.ToString()].Set("InjectVolume", InjectVolume);
            iniFile.Configs[st.ToString()].Set("InjectVelocity", InjectVelocity);
            iniFile.Configs[st.ToString()].Set("InjectPostPause", InjectPostPause);
            
            // Save persists the whole config source to its file, so it has to come after the Set
            // calls for them to be stored.
            iniFile.Save();
        }
    }
}
