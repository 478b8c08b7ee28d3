using System;

namespace SQLite
{
    /// <summary>
    /// An exception carrying an SQLite result code.
    /// </summary>
    public class SQLiteException : Exception
    {
        /// <summary>
        /// Gets the result.
        /// </summary>
        public SQLite3.Result Result { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLiteException"/> class.
        /// </summary>
        protected SQLiteException(SQLite3.Result r, string message)
            : base(message)
        {
            // The private setter means the code stays fixed after construction.
            Result = r;
        }

        /// <summary>
        /// Creates an exception for the specified result code.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <returns>SQLiteException object.</returns>
        public static SQLiteException New(SQLite3.Result r, string message)
        {
            return new SQLiteException(r, message);
        }
    }
}
