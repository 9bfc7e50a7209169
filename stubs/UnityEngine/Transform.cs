// Stand-in for Unity's Transform and RectTransform: parent and children, a position that adds the
// parent's, a rotation of its own, and (for UI) a size.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void Rotate (float x, float y, float z) {
			rotation = rotation * Quaternion.Euler(x, y, z);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
