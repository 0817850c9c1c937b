namespace Tms.Sdk.Common.Tags
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Download.Tags;
    using ManagementPlan.Tags;

    /// <summary>
    /// Provides the data related to the content of a data set.
    /// <para/>
    /// A data set may include all own application data, application profiles, application parameters, security keys, etc.
    /// </summary>
    public sealed class Content
    {
        /// <summary>
        /// Provides information on POI components.
        /// <para/>
        /// POI components provide services by POI applications.
        /// </summary>
        [XmlElement("POICmpnt")]
        public List<PoiComponent> PoiComponentList { get; set; }

        /// <summary>
        /// Indicates if all the payment applications which are active in the POI support the data structure describes in the data set declared in a management plan
        /// or identifies which are the payment applications that do not support the expected data set.
        /// </summary>
        [XmlElement("DataSetReqrd")]
        public DataSetRequired DataSetRequired { get; set; }

        /// <summary>
        /// Report answer for 50/51 download management plan action.
        /// </summary>
        [XmlElement("Errs")]
        public List<string> Errors { get; set; }

        /// <summary>
        /// Report answer for 73 download merchant configuration action.
        /// </summary>
        [XmlElement("MrchntParams")]
        public MerchantParameters MerchantParameter { get; set; }

        /// <summary>
        /// Report answer for 73 download merchant configuration action.
        /// </summary>
        [XmlElement("TermnlParams")]
        public TerminalParameters TerminalParameters { get; set; }
        /// <summary>
        /// These Specified members make XmlSerializer omit elements whose list or object is null;
        /// an empty list is still written.
        /// </summary>
        [XmlIgnore]
        public bool TerminalParametersSpecified => TerminalParameters != null;
        [XmlIgnore]
        public bool PoiComponentListSpecified => PoiComponentList != null;
        [XmlIgnore]
        public bool ErrorsSpecified => Errors != null;
        [XmlIgnore]
        public bool MerchantParameterSpecified => MerchantParameter != null;

        /// <summary>
        /// Provides the list of updated POI actions provided in the management plan.
        /// </summary>
        [XmlElement("Actn")]
        public List<Action> Action { get; set; }
        [XmlIgnore]
        public bool ActionSpecified => Action != null;
    }
}
