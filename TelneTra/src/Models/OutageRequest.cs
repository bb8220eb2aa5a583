/*
 * Request and response shapes for outage reporting, account verification, outage status and the
 * selected-account update. The data-contract classes bind lower-camel keys to properties.
 * OMSResponse and OutageSummary have no attributes, so nothing here renames their fields. The
 * two-argument OutageRequest constructor fills three fixed values alongside the account and
 * callback phone.
 */
using System.Runtime.Serialization;

namespace TelneTra.Models
{
    [DataContract]
    public class UpdateSelectedAccountRequest
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }
        [DataMember(Name = "premiseID")]
        public string PremiseID { get; set; }
    }

    [DataContract]
    public class OutageRequest
    {
        /// <summary>
        /// Declaring the two-argument constructor removes C#'s implicit parameterless one. This
        /// empty constructor keeps new OutageRequest() and object initializers compiling, and built
        /// this way OutageType, Ani and ReportingAgent stay null.
        /// </summary>
        public OutageRequest()
        {
        }
        /// <summary>
        /// Sets the caller's account and phone, and fixes OutageType, Ani and ReportingAgent to the
        /// same three constants on every request made this way. No argument is checked, so null or
        /// empty values pass straight through.
        /// </summary>
        public OutageRequest(string contractAccount, string callbackPhone)
        {
            ContractAccount = contractAccount;
            CallbackPhone = callbackPhone;
            OutageType = "A/O";
            Ani = "MOBILE";
            ReportingAgent = "016";
        }
        [DataMember(Name = "callbackPhone")]
        public string CallbackPhone { get; set; }
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }
        [DataMember(Name = "outageType")]
        public string OutageType { get; set; }
        [DataMember(Name = "ani")]
        public string Ani { get; set; }
        [DataMember(Name = "reportingAgent")]
        public string ReportingAgent { get; set; }
    }

    [DataContract]
    public class OutageResponse
    {
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Verification input of account, house, meter and telephone numbers, all as strings.
    /// </summary>
    [DataContract]
    public class OutageVerificationRequest
    {
        [DataMember(Name = "contractAccount")]
        public string ContractAccount { get; set; }
        [DataMember(Name = "houseNumber")]
        public string HouseNumber { get; set; }
        [DataMember(Name = "meterNumber")]
        public string MeterNumber { get; set; }
        [DataMember(Name = "telephoneNumber")]
        public string TelephoneNumber { get; set; }
    }

    /// <summary>
    /// Returns the customer's name and phone, the service address split into separate strings,
    /// enrollment values as text and a message.
    /// </summary>
    [DataContract]
    public class OutageVerificationResponse
    {
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }
        [DataMember(Name = "primaryTelNum")]
        public string PrimaryTelNum { get; set; }
        [DataMember(Name = "serviceHouseNumber")]
        public string ServiceHouseNumber { get; set; }
        [DataMember(Name = "serviceStreet")]
        public string ServiceStreet { get; set; }
        [DataMember(Name = "serviceApt")]
        public string ServiceApt { get; set; }
        [DataMember(Name = "serviceBuilding")]
        public string ServiceBuilding { get; set; }
        [DataMember(Name = "serviceCity")]
        public string ServiceCity { get; set; }
        [DataMember(Name = "serviceState")]
        public string ServiceState { get; set; }
        [DataMember(Name = "serviceZip")]
        public string ServiceZip { get; set; }
        /// <summary>
        /// The key here is contractAcct, not the contractAccount used by the requests in this file.
        /// </summary>
        [DataMember(Name = "contractAcct")]
        public string ContractAcct { get; set; }
        [DataMember(Name = "deviceLocation")]
        public string DeviceLocation { get; set; }
        [DataMember(Name = "homePowerEnrollment")]
        public string HomePowerEnrollment { get; set; }
        [DataMember(Name = "peakCorpsEnrollment")]
        public string PeakCorpsEnrollment { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
    public class OMSResponse
    {
        /// <summary>
        /// Nothing here checks that TotalCount matches the length of Returndata.
        /// </summary>
        public int TotalCount { get; set; }
        public OutageSummary[] Returndata { get; set; }
    }

    public class OutageSummary
    {
        public string Title { get; set; }
        public string OutageCount { get; set; }
        public string CustomersImpacted { get; set; }
        public string UpdateOn { get; set; }
        /// <summary>
        /// Bounding box, zoom and center coordinates stay strings, so they need parsing before any
        /// numeric use.
        /// </summary>
        public string BoundaryMinLong { get; set; }
        public string BoundaryMinLat { get; set; }
        public string BoundaryMaxLong { get; set; }
        public string BoundaryMaxLat { get; set; }
        public string ZoomLevel { get; set; }
        public string GeocenterLat { get; set; }
        public string GeocenterLong { get; set; }
    }

    /// <summary>
    /// EmitDefaultValue = false on every member means a null string is left out of serialized
    /// output instead of being written as null. When reading, an absent key leaves its property
    /// null.
    /// </summary>
    [DataContract]
    public class OutageInfoReturnJson
    {
        [DataMember(Name = "message", EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(Name = "eventID", EmitDefaultValue = false)]
        public string EventID { get; set; }
        [DataMember(Name = "outageStartDateTime", EmitDefaultValue = false)]
        public string OutageStartDateTime { get; set; }
        [DataMember(Name = "estimatedRestorationDateTime", EmitDefaultValue = false)]
        public string EstimatedRestorationDateTime { get; set; }
        /// <summary>
        /// The key keeps the spelling customerEffected while the property is CustomerAffected, and
        /// changing the key string would stop this value binding.
        /// </summary>
        [DataMember(Name = "customerEffected", EmitDefaultValue = false)]
        public string CustomerAffected { get; set; }
        [DataMember(Name = "asOfDateTime", EmitDefaultValue = false)]
        public string AsOfDateTime { get; set; }
        [DataMember(Name = "crewAssigned", EmitDefaultValue = false)]
        public string CrewAssigned { get; set; }
        [DataMember(Name = "outageDescription", EmitDefaultValue = false)]
        public string OutageDescription { get; set; }
    }

}
