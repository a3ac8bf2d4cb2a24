/*
 * Container types for the Roboinject XML section. The V2 variants carry only the header, samples
 * and well-sample infos, because PropRoboInjV2 keeps plate info and wells at its top level. The
 * other two also hold plate info and wells themselves.
 */
using YAXLib;

namespace RoboPropDll
{
    [YAXSerializeAs("Roboinject")]
    public class PropRoboInjectV2
    {
        public XmlFileHeader XmlHeader { get; set; }
        public PropSampleList Samples { get; set; }
        public PropWellSampleInfos WellSampleInfos { get; set; }
    }

    /// <summary>
    /// Serialized under the same Roboinject element name as PropRoboInjectV2.
    /// </summary>
    [YAXSerializeAs("Roboinject")]
    public class PropRoboInject
    {
        public XmlFileHeader XmlHeader { get; set; }
        public PropPlateInfo PlateInfo { get; set; }
        public PropSampleList Samples { get; set; }
        public PropWellList Wells { get; set; }
        public PropWellSampleInfos WellSampleInfos { get; set; }
    }

    public class PropRoboInjectTemplate
    {
        public XmlFileHeader XmlHeader { get; set; }
        public PropPlateInfo PlateInfo { get; set; }
        public PropSampleList Samples { get; set; }
        public PropWellList Wells { get; set; }
        public PropWellSampleInfos WellSampleInfos { get; set; }
    }

    public class PropRoboInjectTemplateV2
    {
        public XmlFileHeader XmlHeader { get; set; }
        public PropSampleList Samples { get; set; }
        public PropWellSampleInfos WellSampleInfos { get; set; }
    }
}
