// Stand-in for the Unity engine (not Unity): the attributes the project puts on its classes and fields.
using System;

namespace UnityEngine {
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage( AttributeTargets.Field )]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class AddComponentMenu : Attribute {
		public string componentMenu;
		public AddComponentMenu( string menuName ) { componentMenu = menuName; }
	}

	// AddComponent first adds the listed components that the object lacks (GameObject.AddComponent reads them).
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public sealed class RequireComponent : Attribute {
		public readonly Type m_Type0, m_Type1, m_Type2;
		public Type[] Types => Array.FindAll( new[] { m_Type0, m_Type1, m_Type2 }, t => t != null );
		public RequireComponent( Type requiredComponent ) { m_Type0 = requiredComponent; }
		public RequireComponent( Type requiredComponent, Type requiredComponent2 ) : this( requiredComponent ) { m_Type1 = requiredComponent2; }
		public RequireComponent( Type requiredComponent, Type requiredComponent2, Type requiredComponent3 )
			: this( requiredComponent, requiredComponent2 ) { m_Type2 = requiredComponent3; }
	}
}

namespace UnityEngine.Assertions {
	// Checks that throw when they fail (the project only names the type through an alias).
	public static class Assert {
		public static void IsTrue( bool condition, string message = null ) { if ( !condition ) throw new Exception( message ?? "Assertion failed: expected true" ); }
		public static void IsNull( object value, string message = null ) => IsTrue( value == null, message ?? "Assertion failed: value is not null" );
	}
}
