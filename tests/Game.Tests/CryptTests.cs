using JalriNor.Security;
using Xunit;

public class CryptTests {
	[Fact]
	public void EncryptedTextReadsBackOnlyWithTheSameKey() {
		string secret = ZCryptUtility.EncryptStrBase64( "{\"coin_count\":5}", "device_SALT" );
		Assert.NotEqual( "{\"coin_count\":5}", secret );
		Assert.Equal( "{\"coin_count\":5}", ZCryptUtility.DecryptStrBase64( secret, "device_SALT" ).TrimEnd( '\0' ) );
		Assert.NotEqual( "{\"coin_count\":5}", ZCryptUtility.DecryptStrBase64( secret, "other_SALT" ).TrimEnd( '\0' ) );
	}
}
