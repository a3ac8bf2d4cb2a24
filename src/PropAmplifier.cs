/*
 * Models an amplifier with six numbered channels, each described by a PropChannel holding sample
 * rate, range, resolution, gain and unit. PropAmplifier stores these in a dictionary keyed by
 * channel ID, and InitChannels rebuilds the standard set through AddChannelInfo, which stamps each
 * channel with its key. Static helpers snap requested rates to a fixed ascending list and pick out
 * the recording channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace RoboPropDll
{
    public class PropChannel
    {
        public int ID { get; set; }
        public int SampleRate { get; set; }
        public int Range { get; set; }
        public int Resolution { get; set; }
        public int Gain { get; set; }
        public enChannelUnit ChUnit { get; set; }

        public PropChannel()
        {
            ID = PropAmplifier.CHID_INVALID;
            SampleRate = 0;
            Range = 0;
            Resolution = 0;
            Gain = 0;
            ChUnit = enChannelUnit.microV;
        }

        /// <summary>
        /// Leaves ID at the int default of 0, not CHID_INVALID, until AddChannelInfo assigns it.
        /// </summary>
        public PropChannel(int sampleRate, int range, int res, int gain, enChannelUnit chUnit)
        {
            SampleRate = sampleRate;
            Range = range;
            Resolution = res;
            Gain = gain;
            ChUnit = chUnit;
        }

        /// <summary>
        /// Integer division: 20000 gives 50 and 3 gives 333333. A SampleRate of 0, the default and
        /// what InitChannels sets, throws DivideByZeroException.
        /// </summary>
        public int Tick
        {
            get { return 1000000 / SampleRate; }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls are dropped from builds without DEBUG
        /// defined.
        /// </summary>
        [Conditional("DEBUG")]
        public void DebugDump()
        {

        }


    }

    public class PropAmplifier
    {
        /// <summary>
        /// GetRecordingChannelsString loops from 0 to NUM_AMP_CHANNELS - 1, so that count must stay
        /// one above the highest ID.
        /// </summary>
        public static int CHID_MAGIC1 = 0;
        public static int CHID_US = 1;
        public static int CHID_UV = 2;
        public static int CHID_UC = 3;
        public static int CHID_IC = 4;
        public static int CHID_MAGIC2 = 5;
        public static int NUM_AMP_CHANNELS = 6;
        public static int CHID_INVALID = -1;
        public static int DefaultPCoefficient = 1000;
        public static int DefaultICoefficient = 100;

        /// <summary>
        /// Being sorted, enumeration in DebugDump runs in ascending channel ID order.
        /// </summary>
        public SortedDictionary<int, PropChannel> ChannelInfo;
        public int HwSampleRate { get; private set; }
        /// <summary>
        /// Can differ from NUM_AMP_CHANNELS, for example 0 before InitChannels or after Clear.
        /// </summary>
        public int NumAmpChannels { get { return ChannelInfo.Count; } }
        
        public PropAmplifier()
        {
            ChannelInfo = new SortedDictionary<int, PropChannel>();
            HwSampleRate = 20000;
        }

        public void InitChannels()
        {
            // Clearing first lets InitChannels run again; otherwise re-adding key 0 would make Add
            // throw.
            ChannelInfo.Clear();

            // Each key gets a fresh object; reusing one would make all six share it, with ID
            // ending as 5.
            PropChannel pch = new PropChannel();

            pch.SampleRate = 0;
            pch.ChUnit = enChannelUnit.magic;
            AddChannelInfo(CHID_MAGIC1, pch);

            pch = new PropChannel();
            pch.SampleRate = 0;
            pch.ChUnit = enChannelUnit.microV;
            AddChannelInfo(CHID_US, pch);

            pch = new PropChannel();
            pch.SampleRate = 0;
            pch.ChUnit = enChannelUnit.microV;
            AddChannelInfo(CHID_UV, pch);

            pch = new PropChannel();
            pch.SampleRate = 0;
            pch.ChUnit = enChannelUnit.microV;
            AddChannelInfo(CHID_UC, pch);

            pch = new PropChannel();
            pch.SampleRate = 0;
            pch.ChUnit = enChannelUnit.pA;
            AddChannelInfo(CHID_IC, pch);

            pch = new PropChannel();
            pch.SampleRate = 0;
            pch.ChUnit = enChannelUnit.magic;
            AddChannelInfo(CHID_MAGIC2, pch);
        }

        public void AddChannelInfo(int chID, PropChannel pch)
        {
            // ID is written before Add, so a duplicate chID throws ArgumentException yet leaves
            // pch carrying the new ID.
            pch.ID = chID;
            ChannelInfo.Add(chID, pch);
        }

        public void Clear()
        {
            ChannelInfo.Clear();
        }

        [Conditional("DEBUG")]
        public void DebugDump()
        {
            foreach (var elem in ChannelInfo)
            {
                
            }
        }


        public static List<int> GetListOfAvailableSampleRates()
        {
            // Must stay ascending, because GetAllowedSampleRate relies on TakeWhile stopping at
            // the first larger value.
            return new List<int> { 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };
        }

        /// <summary>
        /// Rounds down to the largest allowed rate not above rate: 300 gives 200, 50000 gives
        /// 20000, and anything below 2 gives 2.
        /// </summary>
        public static int GetAllowedSampleRate(int rate)
        {
            var allowed = GetListOfAvailableSampleRates();
            var lowerRates = allowed.TakeWhile(item => item <= rate);
            if (lowerRates.Count() == 0)
                return allowed[0];
            else
                return lowerRates.Last();
        }

        public static bool IsRecordingChannel(int ch)
        {
            // With the current IDs, channels 1 to 4 are recording channels, while 0 and 5 are not.
            if (ch == CHID_UV || ch == CHID_UC || ch == CHID_IC || ch == CHID_US) 
                return true;
            else
                return false;
        }

        public static string GetRecordingChannelsString()
        {
            string recCh = "";
            for (int i = 0; i < NUM_AMP_CHANNELS; i++)
            {
                if (IsRecordingChannel(i))
                {
                    recCh += i.ToString();
                    recCh += ",";
                }
            }
            // With the current IDs the result is "1,2,3,4"; if no channel matches, it is an empty
            // string.
            recCh = recCh.TrimEnd(new char[] { ',' });
            return recCh;
        }


    }
}
