/*
 * Holds display names for the supported light-source types as string constants.
 */
namespace Lasernamespace
{
    public static class LaserTypes
    {
        public const string ASE = "ASE-M";

        public const string ASE1950 = "2 µm ASE";

        public const string ASEL = "ASE-L";
    }

}
