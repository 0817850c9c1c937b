/*
 * Error payload implementing IBaseResponse in one of two shapes: a message with a status code, or
 * a response code, reason and display text.
 */
using System.Text.Json.Serialization;

namespace AutoTEF.Service.Models;

public record FailResponse : IBaseResponse
{
    /// <summary>
    /// Null members are left out when serialized, so each instance writes only the fields its
    /// constructor set.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Message { get; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? StatusCode { get; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? ResponseCode { get; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? ResponseReason { get; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? MessageDisplay { get; }

    /// <summary>
    /// Leaves ResponseCode, ResponseReason and MessageDisplay null, so none of them is written.
    /// </summary>
    public FailResponse(string message, int statusCode)
    {
        Message = message;
        StatusCode = statusCode;
    }

    public FailResponse(string responseCode, string responseReason, string messageDisplay)
    {
        ResponseCode = responseCode;
        ResponseReason = responseReason;
        MessageDisplay = messageDisplay;
    }
}
