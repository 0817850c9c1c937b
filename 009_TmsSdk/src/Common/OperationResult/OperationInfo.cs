namespace Tms.Sdk.Common.OperationResult
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Information about an operation error or success
    /// </summary>
    [DataContract]
    public class OperationInfo
    {
        /// <summary>
        /// A parameterless constructor keeps the type constructible for serializers.
        /// </summary>
        public OperationInfo(){}

        /// <summary>
        /// Plain holder of a code and message; neither value is checked.
        /// </summary>
        public OperationInfo(string code, string message)
        {
            Code = code;
            Message = message;
        }
        
        /// <summary>
        /// Error Code
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// Information about Error
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
