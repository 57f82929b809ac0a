/*
 * Holds a shared factor for converting glucose readings between mg and mol units.
 */
namespace Telbezo.Data.Care.Signing
{
    public static class DataCollectionConstants
    {
        public const double GlucoseMg2Mol = 18.02;
    }
}
