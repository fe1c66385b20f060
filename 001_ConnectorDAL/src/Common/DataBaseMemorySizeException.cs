namespace ConnectorDAL.Common
{
    using System;

    /// <summary>
    /// Exception thrown when the database memory exceeds the permitted limits.
    /// </summary>
    public class DataBaseMemorySizeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataBaseMemorySizeException"/> class.
        /// </summary>
        /// <param name="message"> Message.</param>
        public DataBaseMemorySizeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataBaseMemorySizeException"/> class.
        /// </summary>
        /// <param name="message"> Message.</param>
        /// <param name="ex"> Inner exception.</param>
        public DataBaseMemorySizeException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
