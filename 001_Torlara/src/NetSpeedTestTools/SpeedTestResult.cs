/*
 * Holds the callback that receives a measurement's result values.
 */
using UnityEngine;
using System;

namespace Torlara.NetSpeedTestTools
{
    class SpeedTestResult
    {
        internal Action<NetSpeedTestResultValues> resultValues;
    }
}
