using UnityEngine;

namespace JalriNor.Data {
	public static class ZDataAux {
		/// <summary>
		/// The folder the app may write to.
		/// </summary>
		public static string mutableDataPath { get { return Application.persistentDataPath; } }
	}
}
