using System;

namespace WPFExcelReport
{
    /// <summary>
    /// A kind of stock movement: its code, the sign it counts with, and what it is.
    /// </summary>
    public class TrisType
    {
        public string Code;
        public string Sign;
        public string Description;

        /// <summary>
        /// Values are stored as given, with no checks; Sign is text, not a number.
        /// </summary>
        public TrisType(string code, string sign, string description)
        {
            Code = code;
            Sign = sign;
            Description = description;
        }
    }

    /// <summary>
    /// A line of the warp-beam summary.
    /// </summary>
    public class WGSummary
    {
    }
}
