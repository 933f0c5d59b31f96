using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal static class ExceptionAux
{
	/// <summary>
	/// Reports the gathered exceptions, each under the name it was caught for, in one error after
	/// the header; nothing when there are none.
	/// </summary>
	public static void TryAssertExceptions(IEnumerable<ZPair<string, Exception>> exceptionPairs, string header)
	{
		var message = new StringBuilder(header);
		bool hasExceptions = false;
		foreach (var pair in exceptionPairs)
		{
			hasExceptions = true;
			message.AppendFormat("{0}: {1}\n\n", pair.first, pair.second);
		}
		if (hasExceptions)
		{
			Debug.LogError(message.ToString());
		}
	}
}
