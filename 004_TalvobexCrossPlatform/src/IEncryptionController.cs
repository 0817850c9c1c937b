/*
 * Triple-DES encryption and decryption of byte arrays, with key and IV passed per call.
 */
namespace Talvobex.CrossPlatform
{
    public interface IEncryptionController
    {
        byte[] EncryptTDES(byte[] data, byte[] key, byte[] iv);
        byte[] DecryptTDES(byte[] data, byte[] key, byte[] iv);
    }
}
