/*
 * Flat record of one pavement sensor row: its index, location and type fields, surface readings
 * such as status, temperatures, water depth, salinity and black ice signal, and the node, make,
 * model, version and type of its module. Numeric readings are raw ints with no scaling applied
 * here, so any units depend on the code that fills and reads them.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels
{
    public class PavementSensorEntry
    {
        public int EssPavementSensorIndex { get; set; }
        public string EssPavementSensorLocation { get; set; }
        public int EssPavementType { get; set; }
        public int EssPavementExposure { get; set; }
        public int EssPavementSensorType { get; set; }
        public int EssSurfaceStatus { get; set; }
        public int EssSurfaceTemperature { get; set; }
        public int EssPavementTemperature { get; set; }
        public int EssSurfaceWaterDepth { get; set; }
        public int EssSurfaceSalinity { get; set; }
        public int EssSurfaceConductivity { get; set; }
        public int EssSurfaceFreezePoint { get; set; }
        public int EssSurfaceBlackIceSignal { get; set; }
        public int EssPavementSensorError { get; set; }
        public int EssSurfaceIceOrWaterDepth { get; set; }
        public int EssSurfaceConductivityV2 { get; set; }
        public int PavementSensorModelInformation { get; set; }
        public int PavementSensorTemperatureDepth { get; set; }
        public int ModuleNumber { get; set; }
        public string ModuleDeviceNode { get; set; }
        public string ModuleMake { get; set; }
        public string ModuleModel { get; set; }
        public string ModuleVersion { get; set; }
        public string ModuleType { get; set; }

    }
}
