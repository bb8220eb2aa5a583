/*
 * Wraps a service return code and its text; HasReturnCode scans a list of them for one enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class ServiceOutputStatus
    {
        [DataMember(EmitDefaultValue = false, Name = "returnCode")]
        public String Code { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "returnCodeText")]
        public String ReturnCodeText { get; set; }

        /// <summary>
        /// Parsed again on each read; a null Code, or text matching no member, throws.
        /// </summary>
        public ServiceReturnCodes ReturnCode { get { return (ServiceReturnCodes)Enum.Parse(typeof(ServiceReturnCodes), this.Code); } }

        public static bool HasReturnCode(List<ServiceOutputStatus> returnCodes, ServiceReturnCodes code)
        {
            // Parses every element's code, so a single unparsable entry throws.
            return returnCodes.Select(m => m.ReturnCode).AsEnumerable().Contains(code);
        }
    }
}
