/*
 * Holds robot hardware settings backed by a Nini INI source, plus sample descriptions. PropRobo
 * owns one z-axis object and one plate-carrier object. IniFile must be assigned before
 * ReadFromIni, which hands the source to both; each keeps the reference for later writes. The
 * AdjustmentPosition setters write to the file and save it at once, so they throw
 * NullReferenceException if used before ReadFromIni has stored the source. PropSample and
 * PropSampleList describe samples and are serialized to XML through YAXLib.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRANELORDevelopment.Instruments;
using System.IO;
using Nini.Config;

using YAXLib;

namespace RoboPropDll
{
    public class PropRobo
    {
        public enum enSpeedSetting { Slow, Fast };

        /// <summary>
        /// Inifile object which holds robo information.
        /// </summary>
        public IniConfigSource IniFile { private get; set; }

        private PropZAxis propZAxis = new PropZAxis();
        private PropPlateCarrier plateCarrier = new PropPlateCarrier();

        public PropRobo()
        {
        }

        #region File handling

        /// <summary>
        /// The carrier is read before the z-axis; the z-axis read also writes its value back and
        /// saves the file, as shown below.
        /// </summary>
        public void ReadFromIni()
        {
            plateCarrier.ReadFromIni(IniFile);
            propZAxis.ReadFromIni(IniFile);
        }

        public void WriteToIni()
        {
        }
        #endregion

        #region Public properties
        public String InifilePath
        {
            // Gives the SavePath of the INI source, so IniFile must be set before this is read.
            get { return IniFile.SavePath; }
        }

        public PropZAxis ZAxis
        {
            get { return propZAxis; }
        }

        public PropPlateCarrier PlateCarrier
        {
            get { return plateCarrier; }
        }
        #endregion

        #region Sub prop. classes
        public class PropInjector
        {
        }

        public class PropZAxis
        {
            public enSpeedSetting SpeedSetting { get; set; }
            private int adjustmentPosition;
            public int AdjustmentPosition
            {
                get { return adjustmentPosition; }
                // Each assignment changes the "ZAxis" section and saves the whole file
                // immediately.
                set
                {
                    // Save position in configuration file
                    adjustmentPosition = value;
                    iniFile.Configs["ZAxis"].Set("AdjustmentPositionZ", AdjustmentPosition);
                    iniFile.Save();
                }
            }
            /// <summary>
            /// Injection settings keyed by sample type; this starts empty and is not filled from
            /// the INI source.
            /// </summary>
            public Dictionary<enSampleType, PropInject> Sample = new Dictionary<enSampleType, PropInject>();

            public PropZAxis()
            {
                adjustmentPosition = 0;
            }

            private IniConfigSource iniFile = null;
            /// <summary>
            /// The source is stored first because the setter used on the next line writes through
            /// it. Loading therefore also re-saves AdjustmentPositionZ, which adds the key with 0
            /// when it was missing.
            /// </summary>
            public void ReadFromIni(IniConfigSource iniFile)
            {
                this.iniFile = iniFile;
                AdjustmentPosition = iniFile.Configs["ZAxis"].GetInt("AdjustmentPositionZ", 0);
            }
        }

        public class PropPlateCarrier
        {
            public String PlateName { get; set; }
            public Int32 SingleStepMovementTimerInterval { get; private set; }
            public enSpeedSetting SpeedSetting;

            public PropPlateCarrier()
            {
                PlateName = "";
                // Created here so that ReadFromIni can set X and Y on an existing object.
                adjustmentPosition = new Position(0, 0);
            }

            private IniConfigSource iniFile = null;
            public void ReadFromIni(IniConfigSource iniFile)
            {
                this.iniFile = iniFile;

                // Changes X and Y on the object returned by the getter and does not go through the
                // setter. Loading the carrier therefore never saves the file, unlike loading the
                // z-axis.
                AdjustmentPosition.X = iniFile.Configs["Carrier"].GetInt("AdjustmentPositionX", 123670);
                AdjustmentPosition.Y = iniFile.Configs["Carrier"].GetInt("AdjustmentPositionY", 59203);
                // 0 maps to Slow and 1 to Fast; any other integer is cast without a range check.
                SpeedSetting          = (enSpeedSetting) iniFile.Configs["Carrier"].GetInt("SingleStepSpeed", 0);
                SingleStepMovementTimerInterval = iniFile.Configs["Carrier"].GetInt("SingleStepMovementTimerInterval", 100);
            }

            private Position adjustmentPosition;
            public Position AdjustmentPosition
            {
                get { return adjustmentPosition; }
                // Replacing the position writes both coordinates to the "Carrier" section and
                // saves. Changing X or Y on the current object does neither.
                set
                {
                    adjustmentPosition = value;
                    iniFile.Configs["Carrier"].Set("AdjustmentPositionX", AdjustmentPosition.X);
                    iniFile.Configs["Carrier"].Set("AdjustmentPositionY", AdjustmentPosition.Y);
                    iniFile.Save();
                }
            }
        }
        #endregion
    }

    /*++++ class PropSample+++++++++++++++++++++++++++++++++++++++++++++++++++++*/

    public class PropSample
    {
        #region Construction, destruction

        /// <summary>
        /// Both constructors set the same defaults except ID. VolumeInTube stays 0 and PropInject
        /// stays null until they are assigned.
        /// </summary>
        public PropSample()
        {
            ID = PropWellSampleInfos.INVALID_SAMPLE_ID;
            UserID = "";
            Name = "";
            Concentration = "";
            Type = enSampleType.RNA;
            TestInjection = true;           //default: do a test injection
            Comment = "";
        }

        public PropSample(int id)
        {
            ID = id;
            UserID = "";
            Name = "";
            Type = enSampleType.RNA;
            Concentration = "";
            TestInjection = true;           //default: do a test injection
            Comment = "";
        }
        #endregion Construction, destruction

        public int ID { get; set; }
        public String UserID { get; set; }
        public String Name { get; set; }
        public enSampleType Type { get; set; }
        public String Concentration { get; set; }
        public Int64 VolumeInTube { get; set; }
        public Boolean TestInjection { get; set; }
        public String Comment { get; set; }
        
        #region links
        public PropInject PropInject { get; set; }
        #endregion

        /// <summary>
        /// For example, Name "A1" and UserID "7" give "A1, ID: 7".
        /// </summary>
        public String GetToolTipText()
        {
            return String.Format("{0}, ID: {1}", Name, UserID);
        }
    }

    /*++++ class PropSampleList+++++++++++++++++++++++++++++++++++++++++++++++++++++*/

    public class PropSampleList
    {
        public PropSampleList()
        {
            SampleList = new Dictionary<int, PropSample>();
        }

        /// <summary>
        /// Net Sample-dict with keys from 0 - ...
        /// </summary>
        [YAXDictionary(EachPairName = "SampleItem", KeyName = "SampleID", ValueName = "Sample", SerializeKeyAs = YAXNodeTypes.Attribute, SerializeSizeInAttribute = true)]
        public Dictionary<Int32, PropSample> SampleList { get; set; }


        /// <summary>
        /// Walks the dictionary in its enumeration order, which is not sorted by key, and returns
        /// the key of the first sample whose UserID differs from "". A null UserID counts as
        /// defined. If nothing matches, it returns INVALID_SAMPLE_ID.
        /// </summary>
        public Int32 GetFirstDefinedSampleID()
        {
            foreach (KeyValuePair<Int32, PropSample> Sample in SampleList)
            {
                if (Sample.Value.UserID != "")
                    return Sample.Key;
            }
            return PropWellSampleInfos.INVALID_SAMPLE_ID;
        }
    }
}
