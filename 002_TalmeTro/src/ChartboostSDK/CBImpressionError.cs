/*
 * Lists the impression error codes as an enum with explicit values. No member has the value 7, so
 * casting 7 gives an unnamed value.
 */
using ChartboostSDK;
using UnityEngine;

namespace ChartboostSDK {
		public enum CBImpressionError {
				Internal = 0,  
				InternetUnavailable = 1,  
				TooManyConnections = 2,  
				WrongOrientation = 3,  
				FirstSessionInterstitialsDisabled = 4,  
				NetworkFailure = 5,  
				NoAdFound = 6,  
				ImpressionAlreadyVisible = 8,  
				NoHostActivity = 9,  
				UserCancellation = 10,  
		}
		
}
