/*
 * Generic list reply: items under "data" plus a cursor structure; GetDinamicQrCodeReport treats a
 * non-empty Data as success.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Structure;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pix.Sdk.Services.Response
{
    [DataContract]
    public sealed class GetListResponse<T> : IPixResponse
    {
        [DataMember(Name = "cursor")]
        public CursorStructure Cursor { get; set; }
        [DataMember(Name = "data")]
        public List<T> Data { get; set; }
    }
}
