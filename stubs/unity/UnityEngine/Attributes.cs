// Stand-in for UnityEngine's script attributes (the Unity engine is not part of this project): they
// only mark code for the editor, except RequireComponent (AddComponent adds the required type first)
// and SerializeField (Instantiate copies such private fields of live objects).
using System;

namespace UnityEngine {
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}

	public sealed class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	public sealed class SerializeField : Attribute {
	}

	public sealed class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal Type type;

		public RequireComponent(Type requiredComponent) {
			type = requiredComponent;
		}
	}
}
