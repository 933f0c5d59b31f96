// Stand-in for FlyingText3D (not FlyingText3D): the 3-D text generator as a holder of its settings.
// GetObject builds no glyphs: it answers an object with an empty mesh and the material.
// The enums Justify and ZAnchor are vendored in the project (FlyingText3D namespace); this assembly cannot
// name them, so m_defaultJustification is an EnumSetting that any enum value converts to.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FlyingText3D {
	/// <summary>A font entry: its name and the TrueType file as a text asset.</summary>
	[Serializable]
	public class FontData {
		public string fontName;
		public TextAsset ttfFile;
	}

	/// <summary>Marks an object that holds generated text.</summary>
	public class TextObjectData : MonoBehaviour { }

	/// <summary>Holds one enum value of any enum type; compares equal to the same value (e.g. a Justify).</summary>
	public struct EnumSetting : IEquatable<EnumSetting> {
		readonly Enum _value;
		EnumSetting(Enum value) { _value = value; }
		public Enum value { get { return _value; } }
		public static implicit operator EnumSetting(Enum value) { return new EnumSetting(value); }
		public bool Equals(EnumSetting other) { return Equals(_value, other._value); }
		public override bool Equals(object obj) { return obj is EnumSetting e && Equals(e); }
		public override int GetHashCode() { return _value == null ? 0 : _value.GetHashCode(); }
		public override string ToString() { return _value == null ? "" : _value.ToString(); }
		public static bool operator ==(EnumSetting a, EnumSetting b) { return a.Equals(b); }
		public static bool operator !=(EnumSetting a, EnumSetting b) { return !a.Equals(b); }
	}

	/// <summary>The generator component. instance is the one in the scene (made on first use if there is none).</summary>
	public class FlyingText : MonoBehaviour {
		static FlyingText _instance;
		static bool _isInitialized;

		public List<FontData> m_fontData = new List<FontData>();
		public int m_defaultFont;
		public TextAnchor m_anchor = TextAnchor.MiddleCenter;
		/// <summary>A FlyingText3D.Justify value; 0 (Left) until set.</summary>
		public EnumSetting m_defaultJustification;
		public float m_defaultLetterSpacing = 1f;
		public float m_defaultLineSpacing = 1f;
		public float m_defaultLineWidth = 1000f;
		public Color m_defaultColor = Color.white;
		public Material m_defaultMaterial;
		public float m_defaultDepth = 0.25f;
		public int m_defaultResolution = 5;

		public static FlyingText instance {
			get {
				if (_instance == null) new GameObject("FlyingText").AddComponent<FlyingText>();
				return _instance;
			}
		}

		public static bool isInitialized { get { return _isInitialized && _instance != null; } }
		public static Material defaultMaterial { get { return instance.m_defaultMaterial; } }
		public static float defaultDepth { get { return instance.m_defaultDepth; } }
		public static int defaultResolution { get { return instance.m_defaultResolution; } }

		void Awake() { if (_instance == null) _instance = this; }
		void OnDestroy() { if (_instance == this) { _instance = null; _isInitialized = false; } }

		/// <summary>Takes the current settings into use (nothing to prepare here).</summary>
		public void Initialize() {
			if (m_fontData == null) m_fontData = new List<FontData>();
			_isInitialized = true;
		}

		/// <summary>A new object named after the text with a MeshFilter (empty mesh) and a MeshRenderer using
		/// material. physicsMaterial (a PhysicMaterial in the real API; the callers pass null) is ignored.</summary>
		public static GameObject GetObject(string text, Material material, UnityEngine.Object physicsMaterial, float size, float depth, int resolution) {
			if (!isInitialized) instance.Initialize();
			GameObject go = new GameObject(text ?? "");
			MeshFilter filter = go.AddComponent<MeshFilter>();
			filter.sharedMesh = new Mesh();
			MeshRenderer renderer = go.AddComponent<MeshRenderer>();
			renderer.sharedMaterial = material;
			return go;
		}
	}
}
