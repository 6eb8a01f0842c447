using System.Collections.Generic;
using LS.Enums;

namespace LS.Models.Ot
{
    /// <summary>A bus configuration of an OT module: the modules on its bus (tblOTBusConfig).</summary>
    public class OtBusConfig
    {
        public int Id { get; set; }
        public int ModuleId { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public int MaxSize { get; set; }
        public BusType Type { get; set; }
        public int ModuleStartIndex { get; set; }
        public List<OtModule> OtModules { get; set; }
    }

    /// <summary>An OT module (tblOTModule), with the bus configurations it holds itself.</summary>
    public class OtModule
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ComponentType { get; set; }
        /// <summary>The component type as the page shows it.</summary>
        public string ComponentTypeText => ComponentType;
        public string Route { get; set; }
        public int PositionInBusConfig { get; set; }
        public string SerialNumber { get; set; }
        public string Model { get; set; }
        public string PartNumber { get; set; }
        public string Manufacturer { get; set; }
        public string Mac { get; set; }
        public string Firmware { get; set; }
        public int Width { get; set; }
        public List<OtBusConfig> BusConfigs { get; set; }
        public List<OtExtendedInfo> ExtendedInfo { get; set; }
    }

    public class OtExtendedInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
