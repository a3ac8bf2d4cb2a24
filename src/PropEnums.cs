/*
 * Enumerations shared across the library, covering channel units, injection, leak, recording and
 * sample kinds, speeds and XML file types.
 */
namespace RoboPropDll
{
    public enum enChannelUnit
    {
        microV, pA, magic
    }
    public enum enInjectionType
    {
        /// <summary>
        /// Undefined is pinned to 100, so its stored value stays fixed.
        /// </summary>
        Roboinject, Manual, Undefined = 100
    }

    public enum enLeakType
    {
        Standard, Reversed, Alternate
    }

    public enum enRecordingMode
    {
        Unknown, Script, ManualMode
    }

    public enum enRecordingTag
    {
        Unknown, RefCompound, Compound, RefVoltage, Voltage
    }

    public enum enRecordingType
    {
        Unknown, LTRec, NormalRec, RT, LeakSub, LeakMain
    }

    public enum enSampleType
    {
        RNA, DNA, Other
    }

    public enum enSpeed
    {
        Slow, Normal, Fast
    }

    public enum XMLFileType { Plate, Template, Robo2Plate };

}
