/*
 * Contract for reversible string encryption, implemented by StringEncryption.
 */
namespace VALRIDOR.Utilities
{
    public interface ITwoWayEncrypter
    {
        string Encrypt(string unencrypted);
        string Decrypt(string encrypted);
    }
}
