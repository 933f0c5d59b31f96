/*
 * Checks that encrypting with a key string changes the text, that the same key reads it back, and
 * that another key does not.
 */
using JalriNor.Security;
using Xunit;

public class CryptTests {
	[Fact]
	public void EncryptedTextReadsBackOnlyWithTheSameKey() {
		string secret = ZCryptUtility.EncryptStrBase64( "{\"coin_count\":15}", "device_SALT" );
		Assert.NotEqual( "{\"coin_count\":15}", secret );
		Assert.Equal( "{\"coin_count\":15}", ZCryptUtility.DecryptStrBase64( secret, "device_SALT" ) );
		Assert.NotEqual( "{\"coin_count\":15}", ZCryptUtility.DecryptStrBase64( secret, "other_SALT" ) );
	}
}
