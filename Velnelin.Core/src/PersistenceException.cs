/*
 * Defines a sealed exception for persistence failures whose message always begins with a fixed
 * prefix, optionally followed by caller text.
 */
using System;

namespace Velnelin.Core
{
    public sealed class PersistenceException : Exception
    {
        /// <summary>
        /// Every constructor chains to the two-argument one, so null arguments still get the
        /// prefix.
        /// </summary>
        public PersistenceException() : this(null, null) { }
        public PersistenceException(string message) : this(message, null) { }
        public PersistenceException(System.Exception inner) : this(null, inner) { }
        public PersistenceException(string message, System.Exception inner) : base(CreateMessage(message), inner) { }
        
        private static string CreateMessage(string message)
        {
			string text = string.Format("Persistence exception{0}",
				message != null ? string.Format(": {0}", message) : string.Empty);
			
			return text;
        }
    }
}
