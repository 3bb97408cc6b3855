/*
 * Holds the service endpoint strings as mutable statics; connectionTestApi is the one read by the
 * reachability check.
 */
namespace Torlara.Remote
{
    class TorlaraRemoteGlossary
    {
        internal static string oracleApi = "http://adserver.example:8500/api/v4/sessions";
        internal static string connectionTestApi = "http://192.168.1.14:8500/api/v1/";
        internal static string hermesApi = "http://adserver.example:8500/api/v4/hermes";
        internal static string artemisApi = "http://adserver.example:9500/api/v4/artemis";


    }
}
