/*
 * Builds the activation message for the terminal manager. The message is an XML document in the
 * status-report namespace with a single data set listing two components: the terminal in item "1"
 * and the zenvania in item "2". It also asks for merchant parameters in reply. One constructor
 * takes a full ActivationEntry; the other takes a zenvania alone and fills the terminal fields
 * with fixed text. ActivationReport later reads the zenvania back out of this request by its item
 * number.
 */
namespace Tms.Sdk.Activation
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Tms.Sdk.Common.Base;
    using Tms.Sdk.Common.Const;
    using Tms.Sdk.Common.Tags;
    using Tms.Sdk.Common.Tags.TypeCodes;

    /// <summary>
    /// The root is a Document element in the status-report namespace, while ActivationResponse
    /// reads a Document in the acceptor-configuration namespace.
    /// </summary>
    [XmlRoot(ElementName = XmlHeader.TagDocument, Namespace = XmlHeader.TagStatusReport, IsNullable = false)]
    public sealed class ActivationRequest : AbstractRequest
    {
        /// <summary>
        /// Fixed text that fills provider, model and serial number when activating by zenvania
        /// alone.
        /// </summary>
        public const string AutoTefModelName = "Micro Pos";
        /// <summary>
        /// Holds the same text as AutoTefModelName, so changing that constant changes this one too.
        /// </summary>
        public const string TalvobexModelName = AutoTefModelName;
        /// <summary>
        /// Marks component item "2" as the one carrying the zenvania in its Model field.
        /// </summary>
        public const string ZenvaNiaTagName = "ZENVANIA";

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when reading
        /// XML.
        /// </summary>
        public ActivationRequest() { }

        public ActivationRequest(Entry.ActivationEntry entry)
        {
            // The identification names the sender as the originating POI ("OPOI") and the issuer
            // as the terminal manager ("TMGT"), the same in both constructors.
            this.Data.StatusReport.PoiIdentification = new PoiIdentification
            {
                Type = PartyTypeCode.OriginatingPoi,
                Issuer = PartyTypeCode.TerminalManager,
            };

            // Exactly one data set is sent, and ActivationReport takes the first data set when it
            // reads the zenvania back.
            this.Data.StatusReport.DataSet = new List<Common.Tags.DataSet>
            {
                this.CreateDataSet(entry)
            };
        }

        /// <summary>
        /// For callers that have only a zenvania: the terminal item gets AutoTefModelName in place
        /// of real provider, model and serial values.
        /// </summary>
        public ActivationRequest(string zenvaNia)
        {
            this.Data.StatusReport.PoiIdentification = new PoiIdentification
            {
                Type = PartyTypeCode.OriginatingPoi,
                Issuer = PartyTypeCode.TerminalManager,
            };

            this.Data.StatusReport.DataSet = new List<DataSet>
            {
                this.CreateDataSet(zenvaNia)
            };
        }

        /// <summary>
        /// Item "1" describes the terminal and item "2" carries the zenvania.
        /// ActivationReport.ZenvaNia finds the code by item number "2", so numbering here and
        /// there must change together.
        /// </summary>
        private DataSet CreateDataSet(Entry.ActivationEntry entry)
        {
            DataSet dataSet = new DataSet();
            {
                // Marks the data set as a status report ("STRP") stamped from the local clock to
                // the second with no time zone offset, so two requests built within the same
                // second carry the same stamp.
                dataSet.Identification = new DataSetIdentification
                {
                    Type = DataSetCategoryCode.StatusReport,
                    CreationDateTime = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
                };

                dataSet.Content = new Content
                {
                    PoiComponentList = new List<PoiComponent>()
                };

                // Item "1" copies provider, model and serial number from the entry without any
                // checks.
                PoiComponentIdentification identification = new PoiComponentIdentification
                {
                    ItemNumber = "1",
                    ProviderIdentification = entry.ProviderId,
                    Model = entry.TerminalModel,
                    SerialNumber = entry.TerminalSerialNumber
                };
                dataSet.Content.PoiComponentList.Add(new PoiComponent
                {
                    Type = PoiComponentTypeCode.Terminal,
                    Identification = identification
                });

                // Reuses the variable for item "2": the provider field holds the ZENVANIA marker,
                // the zenvania itself travels in Model, and no serial number is set.
                identification = new PoiComponentIdentification
                {
                    ItemNumber = "2",
                    ProviderIdentification = ZenvaNiaTagName,
                    Model = entry.ZenvaNia
                };
                dataSet.Content.PoiComponentList.Add(new PoiComponent
                {
                    Type = PoiComponentTypeCode.MerchantParameters,
                    Identification = identification
                });

                // Names merchant parameters ("MRPR") as the data set wanted in reply;
                // ActivationReport reads company name, address and legal identification from the
                // response's MerchantParameter content.
                dataSet.Content.DataSetRequired = new DataSetRequired
                {
                    Identification = new DataSetIdentification
                    {
                        Type = DataSetCategoryCode.MerchantParameters
                    }
                };
            }
            return dataSet;
        }

        /// <summary>
        /// Builds the same structure as the entry overload, and only item "1" differs, so changes
        /// to item "2", the time stamp or the required data set must be made in both overloads.
        /// </summary>
        private DataSet CreateDataSet(string zenvaNia)
        {
            DataSet dataSet = new DataSet();
            {
                dataSet.Identification = new DataSetIdentification
                {
                    Type = DataSetCategoryCode.StatusReport,
                    CreationDateTime = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
                };

                dataSet.Content = new Content
                {
                    PoiComponentList = new List<PoiComponent>()
                };

                // All three terminal fields get the same fixed text; for example, provider, model
                // and serial number each become "Micro Pos".
                PoiComponentIdentification identification = new PoiComponentIdentification
                {
                    ItemNumber = "1",
                    ProviderIdentification = AutoTefModelName,
                    Model = AutoTefModelName,
                    SerialNumber = AutoTefModelName
                };
                dataSet.Content.PoiComponentList.Add(new PoiComponent
                {
                    Type = PoiComponentTypeCode.Terminal,
                    Identification = identification
                });

                identification = new PoiComponentIdentification
                {
                    ItemNumber = "2",
                    ProviderIdentification = ZenvaNiaTagName,
                    Model = zenvaNia
                };
                dataSet.Content.PoiComponentList.Add(new PoiComponent
                {
                    Type = PoiComponentTypeCode.MerchantParameters,
                    Identification = identification
                });

                dataSet.Content.DataSetRequired = new DataSetRequired
                {
                    Identification = new DataSetIdentification
                    {
                        Type = DataSetCategoryCode.MerchantParameters
                    }
                };
            }
            return dataSet;
        }
    }
}
