using System;
using System.Windows;
using System.Windows.Input;

namespace ReflectionStudio.Core.Helpers
{
    /// <summary>
    /// Shows the wait cursor from its creation until it is disposed.
    /// </summary>
    public class LongOperation : IDisposable
    {
        /// <summary>
        /// The wait cursor is application-wide. Use this in a using block so that Dispose restores
        /// the cursor even on an exception.
        /// </summary>
        public LongOperation(FrameworkElement owner, string message)
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
