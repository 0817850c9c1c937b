namespace Tms.Sdk.Common.OperationResult
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// This OperationStatus should be used to wrap responses.
    /// </summary>
    [DataContract]
    public class OperationResult
    {
        /// <summary>
        /// Starts as failed with an empty list, so success must be set explicitly.
        /// </summary>
        public OperationResult()
        {
            Success = false;
            MessageList = new List<OperationInfo>();
        }

        public OperationResult(bool success)
        {
            Success = success;
            MessageList = new List<OperationInfo>();
        }

        /// <summary>
        /// Mandatory field indicating if the operation was successful or not
        /// </summary>
        [DataMember]
        public bool Success { get; set; }

        /// <summary>
        /// Error description
        /// </summary>
        [DataMember]
        public List<OperationInfo> MessageList { get; set; }

        /// <summary>
        /// Adds a message to the MessageList List
        /// </summary>
        /// <param name="code">Código da mensagem</param>
        /// <param name="message">Mesagem</param>
        public void AddMessage(string code, string message)
        {
            // Throws if code is null.
            MessageList.Add(new OperationInfo { Code = code.ToString(), Message = message });
        }

        /// <summary>
        /// Adds a message to the MessageList List
        /// </summary>
        /// <param name="code">Código da mensagem</param>
        /// <param name="message">Mesagem</param>
        public void AddMessage(long code, string message)
        {
            AddMessage(code.ToString(), message);
        }
    }

    /// <inheritdoc cref="OperationResult"/>
    [DataContract]
    public class OperationResult<T> : OperationResult
    {
        public OperationResult()
        {
            // Strings are skipped because Activator cannot build one, leaving Data null.
            if (typeof(T) == typeof(string))
                return;

            Data = System.Activator.CreateInstance<T>();
        }

        public OperationResult(bool success) : base(success)
        {
            // Strings are skipped because Activator cannot build one, leaving Data null.
            if (typeof(T) == typeof(string))
                return;

            Data = System.Activator.CreateInstance<T>();
        }

        [DataMember]
        public T Data { get; set; }
    }
}
