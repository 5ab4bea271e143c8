/*
 * Holds build identification constants as strings: the version, build tag, timestamp and year.
 */
namespace TelroVel.Photoshop
{
    public static class Prefix
    {
        public const string TELROVEL_VERSION = "1.1.4";
        public const string TELROVEL_BUILD = "4333b";
        public const string TELROVEL_TIMESTAMP = "1396434810";
        public const string THIS_YEAR = "2014";
    }
}
