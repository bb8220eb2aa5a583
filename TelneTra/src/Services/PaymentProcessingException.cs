using System;

namespace TelneTra.Services
{
    /// <summary>
    /// A payment the processor declined, with the processor's error code and description.
    /// </summary>
    public class PaymentProcessingException : Exception
    {
        public PaymentProcessingException(string processorErrorCode, string processorErrorDescription) : base(processorErrorDescription)
        {
            ProcessorErrorCode = processorErrorCode;
            ProcessorErrorDescription = processorErrorDescription;
        }

        public string ProcessorErrorCode { get; }
        public string ProcessorErrorDescription { get; }
    }
}
