using UnityEngine;

namespace JalriNor.Unity3d.Components {
	/// <summary>
	/// The sound aspect that bonuses and shells require on their object.
	/// </summary>
	public class ZAspectSound : MonoBehaviour {
	}
}
