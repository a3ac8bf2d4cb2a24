/*
 * Plate and file-level types that YAXLib serializes to XML. PropRoboInjV2 and its template variant
 * put the version, plate info and wells at the top level and differ only in the Roboinject part
 * they carry.
 */
using System;
using YAXLib;

namespace RoboPropDll
{
    [YAXSerializeAs("PlateInfo")]
    public class PropPlateInfo
    {
        /// <summary>
        /// A newly built plate gets the current time, a fresh GUID and the RoboInject code.
        /// </summary>
        public PropPlateInfo()
        {
            Date = DateTime.Now;
            guid = Guid.NewGuid();
            RoboInjectManual = PLATE_INJECTED_WITH_ROBOINJECT;
        }

        public string PlateID { get; set; }
        public string PlateType { get; set; }

        /// <summary>
        /// If the Rows element is missing on load, YAXLib reports a warning instead of failing;
        /// Columns and RoboInjectManual behave the same way.
        /// </summary>
        [YAXErrorIfMissedAttribute(YAXExceptionTypes.Warning)]
        public int Rows { get; set; }

        [YAXErrorIfMissedAttribute(YAXExceptionTypes.Warning)]
        public int Columns { get; set; }

        public DateTime Date { get; set; }
        public String Comment { get; set; }

        public Guid guid { get; set; }

        /// <summary>
        /// Holds one of the PLATE_INJECTED_* codes 0 to 3 declared below.
        /// </summary>
        [YAXErrorIfMissedAttribute(YAXExceptionTypes.Warning)]
        public int RoboInjectManual { get; set; }

        public static int PLATE_INJECTED_WITH_ROBOINJECT = 0;
        public static int PLATE_INJECTED_MANUALLY = 1;
        public static int PLATE_INJECTED_MIXED = 2;
        public static int PLATE_INJECTED_UNKNOWN = 3;

        public string GetDateString()
        {
            // Uses the current culture's default date and time format.
            return Date.ToString();
        }
    }

    [YAXSerializeAs("Robo2")]
    public class PropRoboInjV2
    {
        [YAXSerializeAs("Version")]
        public String FileVersion { get; set; }

        public PropPlateInfo PlateInfo { get; set; }
        public PropWellList Wells { get; set; }
        public PropRoboInjectV2 Roboinject { get; set; }
    }

    public class PropRoboInjTemplateV2
    {
        [YAXSerializeAs("Version")]
        public String FileVersion { get; set; }
        public PropPlateInfo PlateInfo { get; set; }
        public PropWellList Wells { get; set; }
        public PropRoboInjectTemplateV2 Roboinject { get; set; }
    }
}
