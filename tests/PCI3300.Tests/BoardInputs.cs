using System;

namespace PCI3300.Tests
{
    /// <summary>
    /// Gives the stand-in's channels known voltages before each test and clears every input that a
    /// test set after it.
    /// </summary>
    public abstract class BoardInputs : IDisposable
    {
        protected BoardInputs()
        {
            Environment.SetEnvironmentVariable("PCI3300_CHANNELS", "0.5 1.25 2 3.5");
        }

        public void Dispose()
        {
            foreach (string name in new[] { "PCI3300_BOARDS", "PCI3300_MODULES", "PCI3300_CHANNELS", "PCI3300_DIGITAL_INPUTS" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }
        }
    }
}
