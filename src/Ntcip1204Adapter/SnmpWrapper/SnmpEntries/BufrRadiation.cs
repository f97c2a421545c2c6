/*
 * A plain mutable holder for six integer radiation and sunshine readings, with no logic or checks;
 * each value stays zero until it is set.
 */
namespace Ntcip1204Adapter.SnmpWrapper.SnmpEntries
{
    public class BufrRadiation
    {
        public int InstantaneousTerrestrialRadiation { get; set; }

        public int InstantaneousSolarRadiation { get; set; }

        public int SolarRadiation { get; set; }

        public int TotalRadiation { get; set; }

        public int TotalSun { get; set; }

        public int TotalRadiationPeriod { get; set; }
    }
}
