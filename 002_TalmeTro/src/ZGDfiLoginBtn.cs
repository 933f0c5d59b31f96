/*
 * Login menu button type; SignUp and Guest implicitly take 2 and 3.
 */
using UnityEngine;
using JalriNor;

class ZGDfiLoginBtn : ZGDfiButtonT<ZGDfiLoginBtn.BtnType>
{
	public enum BtnType
	{
		None	= 0,
		SignIn	= 1,
		SignUp,
		Guest,
	}
}
