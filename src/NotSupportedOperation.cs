/*
 * Exception that the offline microscope manager raises, after logging a warning, when a caller
 * asks for an operation it cannot perform.
 */
namespace Rendario.Applications.Perseus.Plugin.Offline.Manager
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class NotSupportedOperation : Exception
    {
        public NotSupportedOperation()
        {
        }

        public NotSupportedOperation(string message)
            : base(message)
        {
        }

    }
}
