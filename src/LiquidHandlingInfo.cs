/*
 * Keeps an in-memory log of liquid-handling events. Each event is either a valve opening or a
 * Gilson slot and tube selection, stamped with local time and a recording id. Add and
 * AddGilsonTube append an entry and also copy its valve id, time and recording id into one
 * current-entry object, which GetLatestOpenedValveID reads. Lookups scan the log in insertion
 * order, and GetInfoForAppliedCompounds returns copies of the entries from the start of recording
 * onward. SetRecordingFinished and Reset empty the log, and Reset also replaces the current entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RoboPropDll
{
    public class LiquidHandlingInfo
    {
        public int ValveID;
        public DateTime Timestamp;
        public int RecordingID;
        public int GilsonSlot;
        public int GilsonTube;
        public bool Valid;

        /// <summary>
        /// Starts with valve, slot and tube ids at the invalid constants, Valid false, RecordingID
        /// 0 and Timestamp at DateTime's default.
        /// </summary>
        public LiquidHandlingInfo()
        {
            ValveID = LiquidHandlingInfos.INVALID_VALVE_ID;
            GilsonSlot = LiquidHandlingInfos.INVALID_SLOT_ID;
            GilsonTube = LiquidHandlingInfos.INVALID_TUBE_ID;
        }

        /// <summary>
        /// Every field is a value type, so the copy shares nothing with the source entry.
        /// </summary>
        public LiquidHandlingInfo(LiquidHandlingInfo info)
        {
            ValveID = info.ValveID;
            Timestamp = info.Timestamp;
            RecordingID = info.RecordingID;
            GilsonSlot = info.GilsonSlot;
            GilsonTube = info.GilsonTube;
            Valid = info.Valid;
        }
    }

    public class LiquidHandlingInfos
    {
        public static readonly int INVALID_VALVE_ID = -1;
        public static readonly int INVALID_SLOT_ID = -1;
        public static readonly int INVALID_TUBE_ID = -1;
        public static readonly int VALVE_OFF_BY_ONE = 1;

        /// <summary>
        /// Each Add and AddGilsonTube overwrites this object field by field instead of replacing
        /// it. Its slot and tube are never set, so they stay at the invalid ids until Reset swaps
        /// in a fresh object.
        /// </summary>
        private LiquidHandlingInfo CurrentOpenValveInfo;

        private List<LiquidHandlingInfo> LhInfoValues { get; set; }

        public LiquidHandlingInfos()
        {
            LhInfoValues = new List<LiquidHandlingInfo>();
            CurrentOpenValveInfo = new LiquidHandlingInfo();
        }

        public void Add(int valveID, int recID)
        {
            LiquidHandlingInfo info = new LiquidHandlingInfo();
            info.Timestamp = DateTime.Now;
            info.ValveID = valveID;
            info.Valid = true;
            info.RecordingID = recID;
            info.GilsonSlot = INVALID_SLOT_ID;
            info.GilsonTube = INVALID_TUBE_ID;
            LhInfoValues.Add(info);

            CurrentOpenValveInfo.ValveID = info.ValveID;
            CurrentOpenValveInfo.Timestamp = info.Timestamp;
            CurrentOpenValveInfo.Valid = true;
            CurrentOpenValveInfo.RecordingID = info.RecordingID;
        }

        public void AddGilsonTube(int slot, int tube, int recID)
        {
            LiquidHandlingInfo info = new LiquidHandlingInfo();
            info.Timestamp = DateTime.Now;
            // A tube event records no valve, so after this call GetLatestOpenedValveID returns
            // INVALID_VALVE_ID.
            info.ValveID = INVALID_VALVE_ID;
            info.Valid = true;
            info.RecordingID = recID;
            info.GilsonSlot = slot;
            info.GilsonTube = tube;
            LhInfoValues.Add(info);

            CurrentOpenValveInfo.ValveID = info.ValveID;
            CurrentOpenValveInfo.Timestamp = info.Timestamp;
            CurrentOpenValveInfo.Valid = true;
            CurrentOpenValveInfo.RecordingID = info.RecordingID;
        }

        private void ClearList()
        {
            LhInfoValues.Clear();
        }

        public void Reset()
        {
            ClearList();
            CurrentOpenValveInfo = new LiquidHandlingInfo();
        }

        public void SetRecordingStarted()
        {
        }

        /// <summary>
        /// Empties the log but keeps the current entry, so GetLatestOpenedValveID still reports the
        /// last event.
        /// </summary>
        public void SetRecordingFinished()
        {
            ClearList();
        }

        public int GetLatestOpenedValveID()
        {
            return CurrentOpenValveInfo.ValveID;
        }

        /// <summary>
        /// Returns the log list itself, not a copy, so later Add, Reset or SetRecordingFinished
        /// calls change what the caller holds.
        /// </summary>
        public List<LiquidHandlingInfo> GetInfoForValveLog()
        {
            return LhInfoValues;
        }

        /// <summary>
        /// Returns the time of the earliest matching entry, or default(DateTime) when none matches.
        /// Tube entries carry INVALID_VALVE_ID, so asking for that id matches the first tube entry.
        /// </summary>
        public DateTime GetValveTimeStamp(int valveID)
        {
            foreach (LiquidHandlingInfo info in LhInfoValues)
            {
                if (info.ValveID == valveID)
                {
                    return info.Timestamp;
                }
            }
            return default(DateTime);
        }

        public DateTime GetGilsonTimeStamp(int slot, int tube)
        {
            foreach (LiquidHandlingInfo info in LhInfoValues)
            {
                if (info.GilsonSlot == slot && info.GilsonTube == tube)
                {
                    return info.Timestamp;
                }
            }
            return default(DateTime);
        }

        // Returns the entries recorded since the first one with a recording id,
        // preceded by the last entry before it.
        public List<LiquidHandlingInfo> GetInfoForAppliedCompounds()
        {
            // Ends as the index of the first entry whose recording id differs from
            // PropRecordingInfo.INVALID_REC_ID, or as Count when no entry has one.
            int firstRecorded = 0;
            List<LiquidHandlingInfo> result = new List<LiquidHandlingInfo>();

            foreach (LiquidHandlingInfo info in LhInfoValues)
            {
                if (info.RecordingID != PropRecordingInfo.INVALID_REC_ID)
                {
                    break;
                }
                firstRecorded++;
            }

            // Example: recording ids [invalid, invalid, 4, 4] give firstRecorded 2, so entry 1 is
            // added here and entries 2 and 3 by the loop below. With no recorded entry only the
            // last one is returned, and an empty log gives an empty list.
            if (firstRecorded > 0)
            {
                // Entries are copied, so changes made through the result do not reach the log.
                result.Add(new LiquidHandlingInfo(LhInfoValues[firstRecorded - 1]));
            }

            for (int i = firstRecorded; i < LhInfoValues.Count; i++)
            {
                result.Add(new LiquidHandlingInfo(LhInfoValues[i]));
            }
            return result;
        }

        /// <summary>
        /// Conditional("DEBUG") drops calls to this method from builds where DEBUG is not defined.
        /// </summary>
        [Conditional("DEBUG")]
        public void DebugDumpAppliedCompounds()
        {
            List<LiquidHandlingInfo> infos = GetInfoForAppliedCompounds();
            foreach (LiquidHandlingInfo info in infos)
            {
                Debug.WriteLine(string.Format("Valve: {0}, Slot: {1}, Tube: {2}, Recording: {3}, Time: {4}",
                    info.ValveID, info.GilsonSlot, info.GilsonTube, info.RecordingID, info.Timestamp));
            }
        }

        [Conditional("DEBUG")]
        public void DebugDump()
        {
            foreach (LiquidHandlingInfo info in LhInfoValues)
            {
                Debug.WriteLine(string.Format("Valve: {0}, Slot: {1}, Tube: {2}, Recording: {3}, Time: {4}",
                    info.ValveID, info.GilsonSlot, info.GilsonTube, info.RecordingID, info.Timestamp));
            }
        }
    }
}
