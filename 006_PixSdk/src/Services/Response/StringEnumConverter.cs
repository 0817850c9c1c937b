/*
 * Declares an internal class that has no members.
 */
namespace Pix.Sdk.Services.Response
{
    internal class StringEnumConverter
    {
    }
}
