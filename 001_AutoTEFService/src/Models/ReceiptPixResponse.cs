/*
 * Holds a payment receipt's data as one immutable value: amount, transaction time, merchant
 * details and client and merchant via texts.
 */
namespace AutoTEF.Service.Models;
/// <summary>
/// Callers must pass all twelve values in this order, since none has a default.
/// </summary>
public record ReceiptPixResponse(
        decimal amount, 
        string systemSpecifications,
	     DateTime transactionDateTime, 
        string clientVia, 
        string merchantVia,
	     int doc,
		  string merchantDocument,
	     string merchantAddress, 
        string merchantCity,
		  string merchantZipCode,
		  string merchantName,
		  string zenvaNia
);
