// A stand-in for the Unity engine, not the engine: a transform's pose in its parent and in the world.
// Scale stays with the object itself; parents pass on their position and rotation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Transform parent {
            get => _parent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            var pos = position;
            var rot = rotation;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// A name with slashes finds nothing here, while Unity's lookup treats it as a path down
        /// through the descendants.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public void Rotate(Vector3 eulers) {
            localRotation *= Quaternion.Euler(eulers);
        }

        public void Rotate(float x, float y, float z) {
            Rotate(new Vector3(x, y, z));
        }

        public void Translate(Vector3 translation) {
            position += rotation * translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }
}
