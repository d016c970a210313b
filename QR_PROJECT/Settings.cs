/*
 * Static values shared between pages: result text and decryption key.
 */
namespace QR_PROJECT
{
    public class Settings
    {
        public static string resultText;
        public Settings()
        {

        }
        public static string criptoKey = "<CRYPTO_KEY>";
    }
}
