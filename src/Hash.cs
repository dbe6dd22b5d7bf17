using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class Hash : MonoBehaviour {
    // A generic hash for input-sensitive token validation.
    // Using HMACSHA256 algorithm to hash an input on client side to check against same on the server side
    // The server and the client need identical salts to test the token
    private static readonly Encoding encoding = System.Text.Encoding.UTF8;

    /// <summary>
    /// Returns the HMAC-SHA256 of the message keyed with the secret, both encoded as UTF-8, as 64
    /// uppercase hex characters.
    /// </summary>
    public static string HashSensetive(string message, string secret)
    {
        string hashedString = null;
        byte[] keyByte = encoding.GetBytes(secret);

        using (HMACSHA256 hmacsha256 = new HMACSHA256(keyByte))
        {
            hmacsha256.ComputeHash(encoding.GetBytes(message));
            hashedString = ByteToString(hmacsha256.Hash);
        }

        return hashedString;
    }

    private static string ByteToString(byte[] buff)
    {
        string sbinary = string.Empty;
        for (int i = 0; i < buff.Length; i++)
        {
            // Each byte becomes two uppercase digits, so 10 gives "0A".
            sbinary += buff[i].ToString("X2"); // hex format
        }

        return (sbinary);
    }


    /// <summary>
    /// Creates an authentication token from the current unix timestamp.
    /// </summary>
    /// <returns>The hex HMACSHA256 hash of the timestamp</returns>
    private static string CreateAuthToken()
    {
        // Whole seconds since 1970 UTC. Tokens created within the same second are identical.
        int unixTimestamp = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
        Debug.Log("### unixTimestamp: " + unixTimestamp);
        string s = Hash.HashSensetive(unixTimestamp.ToString(), "YOUR_AUTH_TOKEN_SECRET");

        return s;
    }
}
