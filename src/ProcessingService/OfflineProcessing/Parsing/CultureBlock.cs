/*
 * Swaps the calling thread's culture for the invariant culture and puts the saved culture back on
 * Dispose; UseInvariantCulture is the only way to get one, since the constructor is private, so it
 * is used as a using block.
 */
using System;
using System.Globalization;
using System.Threading;

namespace ProcessingService.OfflineProcessing.Parsing
{
    public class CultureBlock : IDisposable
    {
        private CultureInfo currentCulture;

        CultureBlock(CultureInfo currentCulture)
        {
            this.currentCulture = currentCulture;
        }

        public static CultureBlock UseInvariantCulture()
        {
            var currCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            return new CultureBlock(currCulture);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This sets the culture of whichever thread disposes, so disposal has to happen on
                // the thread that called UseInvariantCulture.
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }
    }
}
