/*
 * Serializable exception type that carries only a message string.
 */
using System;

namespace Misanix.Common.Exceptions
{
    [Serializable]
    public class MisanixException : Exception
    {
        public MisanixException(string message) : base(message)
        {
        }
    }
}
