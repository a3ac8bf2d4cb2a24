/*
 * Tracks the wells of a plate and their selection and recording state. PropWellList guards its
 * list by locking on the list itself and raises EvtRecorded after a well is marked as recorded.
 * The setters and the Is* queries address a well by its position in WellList, while the Get*
 * methods return each well's Index property. The two agree only when the list holds wells 0..n-1
 * in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YAXLib;
using BRANELORDevelopment.Instruments;

namespace RoboPropDll
{
    public class PropWell
    {
        #region Public properties
        public Int32 Index { get; set; }
        public String Name { get; set; }
        public bool Recorded { get; set; }
        /// <summary>
        /// Older files without this element load with the constructor default of false instead of
        /// failing.
        /// </summary>
        [YAXErrorIfMissed(YAXExceptionTypes.Ignore)]
        public bool SelectedForRecording { get; set; }
        /// <summary>
        /// This flag is runtime-only and excluded from XML, so it always reads false after loading.
        /// </summary>
        [YAXDontSerialize]
        public bool IsCurrentlyRecorded { get; set; }
        public bool IsVoid { get; set; }
        #endregion

#region Construction and destruction
        public PropWell()
        {
            // Index starts at the invalid-well sentinel until the caller assigns a real one.
            Index = PropWellSampleInfos.INVALID_WELL_ID;
            Recorded = false;
            SelectedForRecording = false;
            IsCurrentlyRecorded = false;
            IsVoid = false;
        }
#endregion
    }

    public class PropWellList
    {
        #region Public classes
        public class EvtRecordedEventArgs : EventArgs
        {
            public Int32 WellIndex { get; private set; }
            public EvtRecordedEventArgs(Int32 wellIndex)
            {
                WellIndex = wellIndex;
            }
        }
        #endregion

        #region Events
        public delegate void EvtRecordedEventHandler(object Sender, EvtRecordedEventArgs e);
        /// <summary>
        /// Raised by SetRecorded with the list position of the well, only when that position
        /// exists.
        /// </summary>
        public event EvtRecordedEventHandler EvtRecorded;
        #endregion

        #region Public properties
        [YAXCollection(YAXCollectionSerializationTypes.Recursive, SerializeSizeInAttribute = true, EachElementName = "Well")]
        [YAXSerializeAs("WellList")]
        public List<PropWell> WellList { get; private set; }
        #endregion

        #region Construction and destruction

        public PropWellList()
        {
            WellList = new List<PropWell>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Positions at or beyond Count are ignored and raise no event.
        /// </summary>
        public void SetRecorded(Int32 wellIndex)
        {
            lock (WellList)
            {
                if (wellIndex < WellList.Count)
                    WellList[wellIndex].Recorded = true;
            }
            // The event is raised after the lock has been released, so handlers run without
            // holding the list lock.
            if ((wellIndex < WellList.Count) && (EvtRecorded != null))
                EvtRecorded(this, new EvtRecordedEventArgs(wellIndex));
        }

        /// <summary>
        /// Returns false for positions at or beyond the end of the list.
        /// </summary>
        public Boolean IsRecorded(Int32 wellIndex)
        {
            Boolean IsRecorded = false;
            lock (WellList)
            {
                if (wellIndex < WellList.Count)
                    IsRecorded = WellList[wellIndex].Recorded;
            }
            return IsRecorded;
        }

        public void SetSelectedForRecording(Int32 wellIndex)
        {
            lock (WellList)
            {
                if (wellIndex < WellList.Count)
                    WellList[wellIndex].SelectedForRecording = true;
            }
        }

        public Boolean IsSelectedForRecording(Int32 wellIndex)
        {
            Boolean IsSelected = false;
            lock (WellList)
            {
                if (wellIndex < WellList.Count)
                    IsSelected = WellList[wellIndex].SelectedForRecording;
            }
            return IsSelected;
        }

        /// <summary>
        /// Returns a new list of Index values in list order, taken under the lock, so callers can
        /// iterate it without locking.
        /// </summary>
        public List<Int32> GetSelectedForRecording()
        {
            List<Int32> selWellIndices = new List<Int32>();
            lock (WellList)
            {
                foreach (PropWell well in WellList)
                {
                    if (well.SelectedForRecording)
                        selWellIndices.Add(well.Index);
                }
            }
            return selWellIndices;
        }

        public List<Int32> GetRecorded()
        {
            List<Int32> wellIndices = new List<Int32>();
            lock (WellList)
            {
                foreach (PropWell well in WellList)
                {
                    if (well.Recorded)
                        wellIndices.Add(well.Index);
                }
            }
            return wellIndices;
        }

        /// <summary>
        /// Lists wells that are selected but not yet recorded; wells that were never selected are
        /// left out even when unrecorded.
        /// </summary>
        public List<Int32> GetNotRecorded()
        {
            List<Int32> wellIndices = new List<Int32>();
            lock (WellList)
            {
                foreach (PropWell well in WellList)
                {
                    if (well.SelectedForRecording && !well.Recorded)
                        wellIndices.Add(well.Index);
                }
            }
            return wellIndices;
        }
        #endregion

        #region Public static methods

        /// <summary>
        /// Builds two selected wells with Index 0 and 11 at list positions 0 and 1. For example,
        /// GetSelectedForRecording returns [0, 11], yet SetRecorded(11) changes nothing because the
        /// list has only two entries.
        /// </summary>
        public static PropWellList GenerateTestWellList()
        {
            PropWellList returnList = new PropWellList();
            PropWell well = new PropWell();

            well.Index = 0;
            well.SelectedForRecording = true;
            returnList.WellList.Add(well);

            well = new PropWell();
            well.Index = 11;
            well.SelectedForRecording = true;
            returnList.WellList.Add(well);

            return returnList;
        }


        #endregion
    }
}
