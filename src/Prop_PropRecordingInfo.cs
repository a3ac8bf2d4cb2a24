/*
 * Models recording metadata and is serialized to XML through YAXLib attributes. Each
 * PropRecordingInfo describes one recording: its ids, timestamps, sample rates, IV-curve data and
 * leak-subtraction settings. WellRecordingInfos keeps an ordered list of these for one well, and
 * PropRecordingInfos maps each well index to that list. A well must be registered with AddNewWell
 * before AddRecording, GetRecordingCountForWell or GetRecordingInfo is called for it, because
 * those methods index the dictionary directly and throw KeyNotFoundException for unknown wells.
 * Unset fields are marked with sentinels such as -1, INVALID_REC_ID and int.MaxValue.
 */
using System;
using System.Collections.Generic;
using YAXLib;
using System.Diagnostics;
using PropRobo2Analyzer;

namespace RoboPropDll
{
    /// <summary>
    /// Leak-subtraction settings owned by each recording. A new instance is disabled, uses the
    /// standard type and 4 leak sweeps, and has HoldingVoltage at int.MaxValue until a value is
    /// set.
    /// </summary>
    public class LeakSubtractionInfo
    {
        public LeakSubtractionInfo()
        {
            Enabled = false;
            HoldingVoltage = int.MaxValue;
            LeakSweeps = 4;
            Type = enLeakType.Standard;
        }

        /// <summary>
        /// Builds a new instance and assigns each of the four properties, so later changes to the
        /// copy's properties leave the source untouched.
        /// </summary>
        public LeakSubtractionInfo Copy()
        {
            LeakSubtractionInfo leakSubtractionInfo = new LeakSubtractionInfo();
            leakSubtractionInfo.Enabled = Enabled;
            leakSubtractionInfo.HoldingVoltage = HoldingVoltage;
            leakSubtractionInfo.LeakSweeps = LeakSweeps;
            leakSubtractionInfo.Type = Type;

            return leakSubtractionInfo;
        }

        #region Properties
        
        public Boolean Enabled { get; set; }

        public int HoldingVoltage { get; set; }

        public int LeakSweeps { get; set; }

        public enLeakType Type { get; set; }
        
        #endregion
    }

    public class PropRecordingInfo
    {
        /// <summary>
        /// Sentinel for RecordingID, WellRecordingID and FirstLeakRecordingID while no id has been
        /// assigned.
        /// </summary>
        public const int INVALID_REC_ID = -1;

        #region Public properties

        public Int32 WellID { get; set; }
        public Int32 RecordingID { get; set; }
        public Int32 WellRecordingID { get; set; }
        public DateTime TimestampStart { get; set; }
        public DateTime TimestampStop { get; set; }
        public Int32 Group { get; set; }
        public Int32 Series { get; set; }
        public enRecordingType RecType { get; set; }
        public enRecordingTag  RecTag { get; set; }
        public enRecordingMode RecMode { get; set; }
        public String ScriptFileName { get; set; }
        
        public Boolean Canceled { get; set; }
        
        public Int32 HWSampleRate { get; set; }
        public Int32 SampleRateUV { get; set; }
        public Int32 SampleRateUS { get; set; }
        public Int32 SampleRateUC { get; set; }
        public Int32 SampleRateIC { get; set; }

        public Int32 RelevantVoltage { get; set; }
        public Int32 RelevantCompound { get; set; }

        /// <summary>
        /// If the element is missing from an older file, it is ignored on load and the property
        /// falls back to 0 instead of failing deserialization; the same applies to DCOffset_UV
        /// below.
        /// </summary>
        [YAXErrorIfMissed(YAXExceptionTypes.Ignore, DefaultValue = 0)]
        public Int32 DCOffset_UC { get; set; }

        [YAXErrorIfMissed(YAXExceptionTypes.Ignore, DefaultValue = 0)]
        public Int32 DCOffset_UV { get; set; }

        public Boolean IsIVCurve { get; set; }
        public Int32 IVCurveID { get; set; }
        public Int32 IVRecordingIndex { get; set; }
        public String IVProtocolName { get; set; }

        public Int32 FirstLeakRecordingID { get; set; }
        
        public LeakSubtractionInfo LeakSubtractionInfo { get; set; }

        #region Liquid handling
        public LiquidHandlingInfos LiquidHandlingInfos;
        #endregion

        /// <summary>
        /// Contains the analysis ROIs of this recording
        /// </summary>
        public PropRobo2Analyzer.AnalysisROIs ROIs { get; set; }

        #endregion

        #region Contruction, destruction
        /// <summary>
        /// Every id starts at a sentinel, and every nested object (leak info, liquid handling,
        /// ROIs) is created here, so none of them is null after construction.
        /// </summary>
        public PropRecordingInfo()
        {
            WellID = PropWellSampleInfos.IMPOSSIBLE_WELL_ID;
            RecordingID = INVALID_REC_ID;
            WellRecordingID = INVALID_REC_ID;
            Group = -1;
            Series = -1;
            RecType = enRecordingType.Unknown;
            RecTag  = enRecordingTag.Unknown;
            RecMode = enRecordingMode.Unknown;
            ScriptFileName = "";

            Canceled = false;
            // new DateTime() is DateTime.MinValue, which marks both timestamps as not yet set.
            TimestampStart = new DateTime();
            TimestampStop = new DateTime();

            HWSampleRate = -1;
            SampleRateUV = 0;
            SampleRateUS = 0;
            SampleRateUC = 0;
            SampleRateIC = 0;

            // int.MaxValue and -1 sit outside the values these fields otherwise hold, so they mark
            // "not chosen".
            RelevantVoltage = int.MaxValue;
            RelevantCompound = -1;

            IsIVCurve = false;
            IVCurveID = -1;
            FirstLeakRecordingID = INVALID_REC_ID;

            LeakSubtractionInfo = new LeakSubtractionInfo();

            LiquidHandlingInfos = new LiquidHandlingInfos();
            ROIs = new AnalysisROIs();
        }
        #endregion

        #region Public methods
        #endregion

        #region Debugging
        /// <summary>
        /// Because of Conditional("DEBUG"), the compiler drops calls to this method from non-DEBUG
        /// builds.
        /// </summary>
        [Conditional("DEBUG")]
        public void DebugDump()
        {
            String S = "";
            S = S + "Well: " + WellID + ", Rec: " + RecordingID + ", WRID: " + WellRecordingID + "IVID: " + IVCurveID;
        }
        #endregion

    }

    /// <summary>
    /// Recordings of one well, kept in the order they were added. They serialize as a
    /// RecordingInfoList element with one RecordingInfoItem per entry and the count stored in an
    /// attribute.
    /// </summary>
    public class WellRecordingInfos
    {
        #region Properties
        [YAXCollection(YAXCollectionSerializationTypes.Recursive, EachElementName = "RecordingInfoItem", SerializeSizeInAttribute = true)]
        [YAXSerializeAs("RecordingInfoList")]
        public List<PropRecordingInfo> RecordingInfos { get; set; }
        #endregion

        public WellRecordingInfos()
        {
            RecordingInfos = new List<PropRecordingInfo>();
        }

        /// <summary>
        /// Appends without checking for duplicates, so the list index of a recording equals its
        /// insertion position.
        /// </summary>
        public void Add(PropRecordingInfo ri)
        {
            RecordingInfos.Add(ri);
        }
    }

    /// <summary>
    /// Top-level store of recordings grouped by well index.
    /// </summary>
    public class PropRecordingInfos
    {
        public PropRecordingInfos()
        {
            // SortedDictionary keeps wells in ascending index order, so enumeration, counting and
            // XML output always go well by well from the lowest index.
            WellRecordings = new SortedDictionary<int, WellRecordingInfos>();
        }

        [YAXDictionary(EachPairName = "Well", KeyName = "ID", ValueName = "RecordingInfo", SerializeKeyAs = YAXNodeTypes.Attribute, SerializeSizeInAttribute = true)]
        [YAXSerializeAs("Recordings")]
        public SortedDictionary<Int32, WellRecordingInfos> WellRecordings { get; private set; }

        /// <summary>
        /// Returns true when the well was newly registered. Returns false when it already exists,
        /// in which case its existing recordings are kept.
        /// </summary>
        public bool AddNewWell(Int32 wellIndex)
        {
            if (!WellRecordings.ContainsKey(wellIndex))
            {
                WellRecordings.Add(wellIndex, new WellRecordingInfos());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Throws KeyNotFoundException if AddNewWell was not called for this well first.
        /// </summary>
        public void AddRecording(Int32 wellIndex, PropRecordingInfo rec)
        {
            WellRecordings[wellIndex].Add(rec);
        }

        /// <summary>
        /// Sums the list sizes over all wells and returns 0 when no wells are registered.
        /// </summary>
        public Int32 GetRecordingCount()
        {
            Int32 count = 0;
            foreach (KeyValuePair<Int32, WellRecordingInfos> de in WellRecordings)
                count += de.Value.RecordingInfos.Count;
            return count;
        }

        /// <summary>
        /// Scans every recording in every well and considers only those flagged IsIVCurve. For
        /// example, IV curve ids 0 and 3 yield 4, and no IV recordings yield 0.
        /// </summary>
        public Int32 GetNextIVCurveID()
        {
            Int32 maxID = -1;
            foreach (KeyValuePair<Int32, WellRecordingInfos> de in WellRecordings)
            {
                foreach (PropRecordingInfo recInfo in de.Value.RecordingInfos)
                {
                    if (recInfo.IsIVCurve && (recInfo.IVCurveID > maxID))
                        maxID = recInfo.IVCurveID;
                }
            }
            return (maxID + 1);
        }

        public Int32 GetRecordingCountForWell(Int32 wellIndex)
        {
            return WellRecordings[wellIndex].RecordingInfos.Count;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown well and ArgumentOutOfRangeException when
        /// recIndex is outside that well's list.
        /// </summary>
        public PropRecordingInfo GetRecordingInfo(Int32 wellIndex, Int32 recIndex)
        {
            return WellRecordings[wellIndex].RecordingInfos[recIndex];
        }

        [Conditional("DEBUG")]
        public void AssertWellIsSet(Int32 wellIndex)
        {
            if (!WellRecordings.ContainsKey(wellIndex))
            {
            }
        }

        [Conditional("DEBUG")]
        public void DebugDump()
        {
            foreach (KeyValuePair<Int32, WellRecordingInfos> de in WellRecordings)
            {
                foreach (PropRecordingInfo recInfo in de.Value.RecordingInfos)
                {
                }
            }
        }
    }
}
