/*
 * Turns pinpad details into Tms ping PinpadData records. Data is read through each authorizer's
 * PinpadFacade, from its Infos and its connection's communication type. The single-authorizer
 * overload returns a one-item list, and the collection overload returns one item per authorizer in
 * enumeration order.
 */
using Talvobex.Core.Extension;
using Talvobex.Core.Specification;
using Poi.Sdk.Common.Tag;
using System.Collections.Generic;
using Tms.Sdk.Ping.Tags;

namespace Talvobex.Core.Extension
{
    public static class ICardPaymentAuthorizerExtension
    {
        /// <summary>
        /// Specifications fills AbecsVersion, and the connection's CommunicationType is converted
        /// with Map. A null PinpadFacade, Infos or Communication chain throws
        /// NullReferenceException.
        /// </summary>
        public static List<PinpadData> ToPingData(this ICardPaymentAuthorizer self)
        {
            return new List<PinpadData>() {
                new PinpadData(){
                     AbecsVersion=self.PinpadFacade.Infos.Specifications,
                     Manufacturer=self.PinpadFacade.Infos.ManufacturerName,
                     Model=self.PinpadFacade.Infos.Model,
                     SerialNumber=self.PinpadFacade.Infos.SerialNumber,
                     CommunicationType= self.PinpadFacade.Communication.Connection.CommunicationType.Map()
                }
            };
        }
        /// <summary>
        /// An empty collection gives an empty list. A null collection throws NullReferenceException
        /// at the foreach, and so does a null entry.
        /// </summary>
        public static List<PinpadData> ToPingData(this ICollection<Authorization.IAuthorizer> self)
        {
            var result = new List<PinpadData>();
            foreach (var item in self)
            {
                result.Add(new PinpadData()
                {
                    AbecsVersion = item.PinpadFacade.Infos.Specifications,
                    Manufacturer = item.PinpadFacade.Infos.ManufacturerName,
                    Model = item.PinpadFacade.Infos.Model,
                    SerialNumber = item.PinpadFacade.Infos.SerialNumber,
                    CommunicationType = item.PinpadFacade.Communication.Connection.CommunicationType.Map()
                });
            }
            return result;
        }
    }
}
