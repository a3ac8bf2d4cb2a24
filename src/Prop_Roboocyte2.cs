/*
 * Defines the shapes of XML plate documents for YAXLib serialization. PropRoboo2 is the root
 * element "Robo2" and groups plate info, wells, injection data and a Roboocyte2 section. That
 * section carries an XmlFileHeader and the recording infos. The template classes mirror this
 * layout with template injection types, and PropRoboocyte2TemplateV1 uses an older flat layout
 * that holds samples and well-sample infos directly.
 */
using System;
using YAXLib;
using System.Globalization;
using Nini.Config;

namespace RoboPropDll
{
    [YAXSerializeAs("Header")]
    public class XmlFileHeader
    {
        public String HeaderID { get; set; }
        public String Program { get; set; }
        public String ProgramVersion { get; set; }
        public Int32 FileVersion { get; set; }
        public DateTime FileDate { get; set; }

        [YAXErrorIfMissed(YAXExceptionTypes.Warning, DefaultValue = "")]
        public String CultureName { get; set; }
        public XMLFileType FileType { get; set; }

        public XmlFileHeader()
        {
            // A new header records the culture of the machine creating it. When a file lacks this
            // element, loading gives a warning and uses "".
            CultureName = CultureInfo.CurrentCulture.Name;
        }
        
        /// <summary>
        /// Initializes the header for a Robo2 plate file.
        /// </summary>
        public void InitForRobo2(String productName, String programVersion)
        {
            // Sets FileVersion to 1 and FileDate to the current local time; CultureName keeps the
            // value set by the constructor.
            HeaderID = @"BRANELOR Robo2";
            Program = productName;
            ProgramVersion = programVersion;
            FileVersion = 1;
            FileDate = DateTime.Now;
            FileType = XMLFileType.Robo2Plate;
        }
    }

    [YAXSerializeAs("Robo2")]
    public class PropRoboo2
    {
        /// <summary>
        /// This string is written as "Version" and is separate from the integer FileVersion in the
        /// header.
        /// </summary>
        [YAXSerializeAs("Version")]
        public String FileVersion { get; set; }
        public PropPlateInfo PlateInfo { get; set; }
        public PropWellList Wells { get; set; }
        public PropRoboInjectV2 Roboinject { get; set; }
        public PropRoboocyte2 Roboocyte2 { get; set; }
    }

    [YAXSerializeAs("Roboocyte2")]
    public class PropRoboocyte2
    {
        /// <summary>
        /// Contains the global generic roboocyte 2 header information.
        /// </summary>
        [YAXErrorIfMissed(YAXExceptionTypes.Warning)]
        public XmlFileHeader XmlHeader { get; set; }

        /// <summary>
        /// Like the header above, this reports only a warning when missing, so a file without it
        /// still loads, leaving the property unset.
        /// </summary>
        [YAXErrorIfMissed(YAXExceptionTypes.Warning)]
        public PropRecordingInfos RecordingInfos { get; set; }
    }

    public class PropRoboo2Template
    {
        public PropPlateInfo PlateInfo { get; set; }
        public PropWellList Wells { get; set; }
        public PropRoboInjectTemplateV2 Roboinject { get; set; }
        public PropRoboocyte2Template Roboocyte2 { get; set; }
    }

    public class PropRoboocyte2Template
    {
        /// <summary>
        /// Contains the global generic roboocyte 2 header information.
        /// </summary>
        public XmlFileHeader XmlHeader { get; set; }
        public PropRecordingInfos RecordingInfos { get; set; }
    }

    /// <summary>
    /// Unlike the other template, this holds the header next to the plate, sample, well and
    /// well-sample data instead of in a nested section.
    /// </summary>
    public class PropRoboocyte2TemplateV1
    {
        /// <summary>
        /// Contains the global generic roboocyte 2 header information.
        /// </summary>
        public XmlFileHeader XmlHeader { get; set; }

        public PropPlateInfo PlateInfo { get; set; }
        public PropSampleList Samples { get; set; }
        public PropWellList Wells { get; set; }
        public PropWellSampleInfos WellSampleInfos { get; set; }
    }

}
