/*
 * Checks Cripto: encrypting one text twice with one key gives different ciphertexts, the
 * ciphertext decrypts with its key, and another key either throws CryptographicException or gives
 * other text.
 */
using System.Security.Cryptography;
using QR_PROJECT.Helpers;

namespace QR_PROJECT.Tests;

public class CriptoTests
{
    [Fact]
    public void DecryptsWithTheKeyAndNotWithAnother()
    {
        var cripto = new Cripto();
        var encrypted = cripto.EncryptString("BARCODE_SCANNER;WiFi;HomeNet;s3cret!", "key");

        Assert.NotEqual(encrypted, cripto.EncryptString("BARCODE_SCANNER;WiFi;HomeNet;s3cret!", "key"));
        Assert.Equal("BARCODE_SCANNER;WiFi;HomeNet;s3cret!", cripto.DecryptString(encrypted, "key"));
        string? WithAnotherKey()
        {
            try { return cripto.DecryptString(encrypted, "another key"); }
            catch (CryptographicException) { return null; }
        }
        Assert.NotEqual("BARCODE_SCANNER;WiFi;HomeNet;s3cret!", WithAnotherKey());
    }
}
