// Stand-in for the NModbus4 package: the exception a slave's exception reply throws.
namespace Modbus
{
    using System;

    public class SlaveException : Exception
    {
        /// <summary>
        /// This stub keeps neither code as a property, unlike NModbus4, whose SlaveException
        /// exposes FunctionCode and SlaveExceptionCode.
        /// </summary>
        public SlaveException(byte functionCode, byte exceptionCode)
            : base("Function Code: " + functionCode + "\r\nException Code: " + exceptionCode + " - " + Meaning(exceptionCode))
        {
        }

        private static string Meaning(byte exceptionCode)
        {
            switch (exceptionCode)
            {
                case 1: return "The function code is not one the slave allows.";
                case 2: return "The data address is not one the slave allows.";
                case 3: return "The value in the request is not one the slave allows.";
                case 4: return "The slave failed while it performed the action.";
                default: return "The slave gave an exception code this master does not know.";
            }
        }
    }
}
