/*
 * Carries the settings chosen on the form from startButton_Click to the background worker as its
 * one DoWork argument.
 */
using System;
using PCI3300_NET;

namespace Read1Pressure
{
    class ReadWorkerParams
    {
        public Byte moduleIndex;
        public Byte channelIndex;
        public Byte dataFormat;
        public Double sensorOffset;
        public Double sensorSensibility;
        public UInt32 convertingTime;
        public Byte gain;
        public PCI3300 board;
    }
}
