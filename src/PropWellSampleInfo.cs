/*
 * Records which samples are assigned to which wells and whether each assignment has been injected,
 * in a sorted dictionary keyed by well index and sample id. Queries scan that dictionary in key
 * order, so results come out grouped by well and, within a well, by sample id. The volume and
 * sequence queries count only entries not yet injected and read volumes from each entry's
 * PropInject. SetInjected and ClearInjected change entries in place and raise EvtInjected,
 * ClearSampleInWells raises EvtClearSample per removed entry, and the dictionary is what gets
 * written to XML.
 */
using System.Collections.Generic;
using YAXLib;
using OrderedWellDictionary = System.Collections.Generic.SortedDictionary<RoboPropDll.WellSampleInfosKey, RoboPropDll.PropWellSampleInfo>;

namespace RoboPropDll
{ 
    public class PropWellSampleInfo
    {
        /// <summary>
        /// New entries are pending, typed Roboinject, have both ids at -1 and have no PropInject.
        /// </summary>
        public PropWellSampleInfo()
        {
            Injected = false;
            InjectionType = enInjectionType.Roboinject;
            SampleID = PropWellSampleInfos.INVALID_SAMPLE_ID;
            WellIndex = PropWellSampleInfos.INVALID_WELL_ID;
        }

        public bool Injected { get; set; }
        public System.DateTime InjectionDate { get; set; }

        /// <summary>
        /// A file without this element still loads without an error.
        /// </summary>
        [YAXErrorIfMissed(YAXExceptionTypes.Ignore)]
        public enInjectionType InjectionType { get; set; }

        public int SampleID { get; set; }
        public int WellIndex { get; set; }

        /// <summary>
        /// Has to be set on every pending entry before the volume methods run, since they read
        /// InjectVolume through it.
        /// </summary>
        public PropInject PropInject { get; set; }  // parameters used for inject the sample into this well
    }


    /// <summary>
    /// Ordered by well index first, then sample id, e.g. (2,5) &lt; (2,7) &lt; (3,1).
    /// SortedDictionary compares keys through this method, so a new key with equal numbers finds
    /// the existing entry. Each well and sample pair therefore has at most one entry.
    /// </summary>
    public class WellSampleInfosKey : System.IComparable<WellSampleInfosKey>
    {
        public int WellIndex { get; set; }
        public int SampleID { get; set; }

        public WellSampleInfosKey()
        {
            WellIndex = RoboPropDll.PropWellSampleInfos.INVALID_WELL_ID;
            SampleID  = RoboPropDll.PropWellSampleInfos.INVALID_SAMPLE_ID;
        }

        public WellSampleInfosKey(int wellIndex, int sampleID)
        {
            WellIndex = wellIndex;
            SampleID = sampleID;
        }

        public override string ToString()
        {
            return string.Format("SampleID: {0}, WellIndex: {1}", SampleID, WellIndex);
        }

        public int CompareTo(WellSampleInfosKey other)
        {
            if (WellIndex < other.WellIndex) { return -1; }
            if (WellIndex == other.WellIndex) {
                if (SampleID < other.SampleID) { return -1; }
                if (SampleID == other.SampleID) { return 0; }
                return 1;
            }
            return 1;
        }
    }

    public class PropWellSampleInfos
    {
        public class EvtInjectedEventArgs : System.EventArgs
        {
            public int WellIndex { get; private set; }
            public int SampleID { get; private set; }
            public bool Injected { get; private set; }
            public enInjectionType InjectionType { get; private set; }

            public EvtInjectedEventArgs(int wellIndex, int sampleID, bool injected, enInjectionType injectionType)
            {
                WellIndex = wellIndex; SampleID = sampleID;
                Injected = injected; InjectionType = injectionType;
            }
        }
        
        /// <summary>
        /// Nothing here enforces this limit.
        /// </summary>
        public const int MAX_NUM_SAMPLES_PER_WELL = 4;
        public const int INVALID_SAMPLE_ID = -1;
        public const int INVALID_WELL_ID = -1;
        public const int IMPOSSIBLE_WELL_ID = -99;

        public delegate void EvtInjectedEventHandler(object Sender, EvtInjectedEventArgs e);
        /// <summary>
        /// Raised by SetInjected with Injected true and by ClearInjected with false, once for each
        /// entry it resets.
        /// </summary>
        public event EvtInjectedEventHandler EvtInjected;

        public class EvtClearSampleEventArgs : System.EventArgs
        {
            public int WellIndex;
            public int SampleID;
            public EvtClearSampleEventArgs(int wellIndex, int sampleID)
            {
                WellIndex = wellIndex;
                SampleID = sampleID;
            }
        }

        public delegate void EvtClearSampleEventHandler(object sender, EvtClearSampleEventArgs args);
        /// <summary>
        /// Raised only by ClearSampleInWells, after each entry is removed; ClearSamples and Reset
        /// remove entries without events.
        /// </summary>
        public event EvtClearSampleEventHandler EvtClearSample;
  
        /// <summary>
        /// Each pair is written as a SampleInfoItem element with the key as an attribute, and the
        /// pair count is stored in an attribute.
        /// </summary>
        [YAXDictionary(EachPairName = "SampleInfoItem", KeyName = "SampleInfoKey", ValueName = "SampleInfo",
            SerializeKeyAs = YAXNodeTypes.Attribute, SerializeSizeInAttribute = true)]
        public OrderedWellDictionary WellSampleInfos { get; set; }

        public PropWellSampleInfos()
        {
            WellSampleInfos = new OrderedWellDictionary();
        }

        /// <summary>
        /// Returns the stored entry objects, not copies, in ascending sample id order.
        /// </summary>
        public List<PropWellSampleInfo> GetSampleInfos(int wellIndex)
        {
            List<PropWellSampleInfo> result = new List<PropWellSampleInfo>();

            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.WellIndex == wellIndex)
                {
                    result.Add(sampleInfo.Value);
                }
            }
            return result;
        }

        public List<PropWellSampleInfo> GetSampleInfosNotInjected(int wellIndex)
        {
            List<PropWellSampleInfo> result = new List<PropWellSampleInfo>();
            
            foreach (var sampleInfo in WellSampleInfos)
            {

                if (sampleInfo.Key.WellIndex == wellIndex && sampleInfo.Value.Injected == false )
                {
                    result.Add(sampleInfo.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Sums InjectVolume over the sample's pending entries in all wells. For example, pending
        /// volumes 50000 and 30000 give 80000, and no pending entry gives 0.
        /// </summary>
        public long GetRequiredVolume(int sampleID)
        {
            long vol = 0;

            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.SampleID == sampleID
                    && sampleInfo.Value.Injected == false)
                {
                    vol += sampleInfo.Value.PropInject.InjectVolume;
                }
            }
            return vol;
        }

        // return a volume based on the maximum, 
        // but not less than extraVolume 
        public long GetVolume(int sampleID, long maxVolume, long extraVolume)
        {
            // Trace: extraVolume 1000, maxVolume 100000, pending volumes 50000 and 50000 in well
            // order. 51000 is kept, then 101000 reaches the maximum and stops the loop, so 51000
            // is returned. The first well that would reach maxVolume ends the scan even if a
            // later, smaller one would fit. If extraVolume alone reaches the maximum, it is
            // returned unchanged.
            long resultVol = extraVolume;
            long newVol;

            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.SampleID == sampleID
                    && sampleInfo.Value.Injected == false)
                {
                    newVol = resultVol + sampleInfo.Value.PropInject.InjectVolume;
                    if (newVol >= maxVolume)
                    {
                        break;
                    }
                    resultVol = newVol;
                }
            }
            return resultVol;
        }

        // return the volume needed for the given sample in one well
        public long GetVolumeOfFirstWell(int sampleID)
        {
            // The first pending entry in key order is the one with the lowest well index; the
            // result is 0 when the sample has nothing pending.
            long vol = 0;

            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.SampleID == sampleID
                    && sampleInfo.Value.Injected == false)
                {
                    vol = sampleInfo.Value.PropInject.InjectVolume;
                    break;
                }
            }
            return vol;
        }

        public List<int> GetInjectionSampleSequence()
        {
            List<int> result = new List<int>();

            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Value.Injected == false)
                {
                    // Exists keeps each sample id once. The final sort is needed because key order
                    // groups by well, not by sample: pending keys (1,7), (2,3), (3,7) collect [7,
                    // 3], which sorts to [3, 7].
                    if (result.Exists(id => id == sampleInfo.Key.SampleID) == false)
                    {
                        result.Add(sampleInfo.Key.SampleID);
                    }
                }
            }
            result.Sort();
            return result;
        }

        /// <summary>
        /// Well indices come out ascending and each only once, because of key order and key
        /// uniqueness.
        /// </summary>
        public List<int> GetInjectionWellSequence(int sampleID)
        {
            List<int> result = new List<int>();

            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.SampleID == sampleID
                    && sampleInfo.Value.Injected == false)
                {
                    result.Add(sampleInfo.Key.WellIndex);
                }
            }
            return result;
        }

        /// <summary>
        /// Counts every pending entry, so a sample placed in three wells counts three times.
        /// </summary>
        public int GetNumberOfInjections()
        {
            int numInjections = 0;
            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Value.Injected == false)
                {
                    numInjections++;
                }
            }
            return numInjections;
        }

        public void SetInjected(int wellIndex, int sampleID, enInjectionType injectionType)
        {
            // A new key object works because lookup compares the numbers. An absent pair makes the
            // indexer throw KeyNotFoundException before any field or event changes.
            WellSampleInfosKey keyObj = new WellSampleInfosKey(wellIndex, sampleID);
            WellSampleInfos[keyObj].Injected = true;
            WellSampleInfos[keyObj].InjectionDate = System.DateTime.Now;
            WellSampleInfos[keyObj].InjectionType = injectionType;
            // The event fires after all three fields are set, so handlers see the updated entry.
            if (EvtInjected != null)
            {
                EvtInjected(this, new EvtInjectedEventArgs(wellIndex, sampleID, true, injectionType));
            }
        }

        public bool IsInjected( int wellIndex, int sampleID)
        {
            // Throws KeyNotFoundException if the pair has no entry, whereas the overload below
            // returns false for an unknown sample.
            WellSampleInfosKey keyObj = new WellSampleInfosKey(wellIndex, sampleID);
            return WellSampleInfos[keyObj].Injected;
        }

        public bool IsInjected(int sampleID)
        {
            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.SampleID == sampleID
                    && sampleInfo.Value.Injected == true)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsAtLeastOneSampleInjected()
        {
            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Value.Injected == true)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsAtLeastOneSampleInjectedInWell(int wellIndex)
        {
            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.WellIndex == wellIndex
                    && sampleInfo.Value.Injected == true)
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearInjected()
        {
            foreach (var sampleInfo in WellSampleInfos)
            {
                // Changing properties of the value objects does not modify the dictionary, so this
                // is allowed inside the foreach; InjectionDate keeps its old value.
                if (sampleInfo.Value.Injected == true)
                {
                    sampleInfo.Value.Injected = false;
                    sampleInfo.Value.InjectionType = enInjectionType.Undefined;
                    if (EvtInjected != null)
                    {
                        EvtInjected(this, new EvtInjectedEventArgs(sampleInfo.Key.WellIndex, sampleInfo.Key.SampleID, false, enInjectionType.Undefined));
                    }
                }
            }
        }

        public void ClearSamples(int wellIndex)
        {
            // Keys are gathered first because removing from a SortedDictionary while enumerating
            // it throws InvalidOperationException.
            List<WellSampleInfosKey> keysToRemove = new List<WellSampleInfosKey>();

            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.WellIndex == wellIndex)
                {
                    keysToRemove.Add(sampleInfo.Key);
                }
            }
            foreach (var key in keysToRemove)
            {
                WellSampleInfos.Remove(key);
            }
        }

        public void ClearSampleInWells(int sampleID)
        {
            List<WellSampleInfosKey> keysToRemove = new List<WellSampleInfosKey>();
            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.SampleID == sampleID)
                {
                    keysToRemove.Add(sampleInfo.Key);
                }
            }
            foreach (var key in keysToRemove)
            {
                WellSampleInfos.Remove(key);
                if (EvtClearSample != null)
                {
                    EvtClearSample(this, new EvtClearSampleEventArgs(key.WellIndex, key.SampleID));
                }
                
            }
        }

        public int GetSamplesCount(int wellIndex)
        {
            int numSamples = 0;
            foreach (var sampleInfo in WellSampleInfos)
            {
                if (sampleInfo.Key.WellIndex == wellIndex)
                {
                    numSamples++;
                }
            }
            return numSamples;
        }

        public void Reset()
        {
            WellSampleInfos.Clear();
        }

        // Returns a sorted list of the sample ids assigned to the given well.
        public List<int> GetSampleIDs(int wellIndex)
        {
            List<int> result = new List<int>();
            
            foreach (var kvp in WellSampleInfos)
            {
                if (kvp.Key.WellIndex == wellIndex)
                {
                    result.Add(kvp.Key.SampleID);
                }
            }
            result.Sort();
            return result;
        }

        public string GetToolTipText()
        {
            string result = "";
            return result;
        }
    }
}
