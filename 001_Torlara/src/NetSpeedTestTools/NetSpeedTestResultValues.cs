/*
 * Holds one speed-test measurement (time taken, data downloaded in MB and speed) together with a
 * success flag, and can only be built through its static factory methods because the constructor
 * is private. The + and / operators let several results be summed and then divided by a count. The
 * + operator ANDs the two flags, so a single failed result marks the sum as failed, while / keeps
 * the flag unchanged. EmptyValues gives a successful all-zero starting value for such a sum, and
 * FailureValues gives a failed all-zero result.
 */
using System.Text;

namespace Torlara.NetSpeedTestTools
{
    internal class NetSpeedTestResultValues
    {
        internal float timeTaken, dataDownloadedInMB, speedInMbps;
        internal bool success = true;

        private NetSpeedTestResultValues() { }

        internal static NetSpeedTestResultValues Success(float timeTaken, float dataDownloadedInMB, float speedInMbps)
        {
            return CreateResultValues(timeTaken, dataDownloadedInMB, speedInMbps, true);
        }

        internal static NetSpeedTestResultValues FailureValues()
        {
            return CreateResultValues(0, 0, 0, false);
        }

        internal static NetSpeedTestResultValues EmptyValues()
        {
            // A successful all-zero value changes no total under +, and because its flag is true
            // the sum takes the other side's flag.
            return CreateResultValues(0, 0, 0, true);
        }

        private static NetSpeedTestResultValues CreateResultValues(float timeTaken, float dataDownloadedInMB, float speedInMbps, bool success)
        {
            return new NetSpeedTestResultValues
            {
                timeTaken = timeTaken,
                dataDownloadedInMB = dataDownloadedInMB,
                speedInMbps = speedInMbps,
                success = success
            };
        }

        /// <summary>
        /// Adds each field separately, speed included, so a summed speed is only meaningful after
        /// dividing by the number of results.
        /// </summary>
        public static NetSpeedTestResultValues operator +(NetSpeedTestResultValues a, NetSpeedTestResultValues b)
        {
            return new NetSpeedTestResultValues
            {
                success = (a.success && b.success),
                timeTaken = a.timeTaken + b.timeTaken,
                dataDownloadedInMB = a.dataDownloadedInMB + b.dataDownloadedInMB,
                speedInMbps = a.speedInMbps + b.speedInMbps
            };
        }

        /// <summary>
        /// Divides every numeric field by b and keeps the flag. For example, a sum of runs at 10
        /// and 20 Mbps holds 30, and dividing by 2 gives 15. With b of 0, float division gives
        /// infinity or NaN instead of throwing.
        /// </summary>
        public static NetSpeedTestResultValues operator /(NetSpeedTestResultValues a, float b)
        {
            return new NetSpeedTestResultValues
            {
                success = a.success,
                timeTaken = a.timeTaken / b,
                dataDownloadedInMB = a.dataDownloadedInMB / b,
                speedInMbps = a.speedInMbps / b
            };
        }

        public override string ToString()
        {
            // Concatenating the builder with "" calls its ToString. The four values go on separate
            // lines, and the last line has no trailing newline.
            return "" + new StringBuilder().Append("Success : ").Append(success.ToString()).Append("\n")
                .Append("Time taken : ").Append(timeTaken.ToString()).Append("\n")
                .Append("Data Downloaded : ").Append(dataDownloadedInMB.ToString()).Append("\n")
                .Append("Speed in MBps : ").Append(speedInMbps.ToString());
        }
    }
}
