using UnityEngine;
using JalriNor.Model;

/// <summary>
/// 종속성 컴포넌트의 기반 클래스.
/// </summary>
internal class ZGDfiDependency : MonoBehaviour {
}
