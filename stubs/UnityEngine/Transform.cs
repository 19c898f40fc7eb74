// Stand-in of the Unity engine: the transform hierarchy.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self,
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// localPosition is an internal field here, while Unity's localPosition is a public
        /// property.
        /// </summary>
        internal Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        internal N.Matrix4x4 World
        {
            get
            {
                N.Matrix4x4 local = N.Matrix4x4.CreateScale(localScale) * N.Matrix4x4.CreateFromQuaternion(localRotation) * N.Matrix4x4.CreateTranslation(localPosition);
                return parentTransform == null ? local : local * parentTransform.World;
            }
        }

        /// <summary>
        /// lossyScale is private here, while Unity exposes it as a public read-only property.
        /// </summary>
        Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(localScale, parentTransform.lossyScale);

        public Vector3 position
        {
            get => N.Vector3.Transform(N.Vector3.Zero, World);
            set
            {
                if (parentTransform == null) localPosition = value;
                else
                {
                    N.Matrix4x4.Invert(parentTransform.World, out N.Matrix4x4 inverse);
                    localPosition = N.Vector3.Transform(value, inverse);
                }
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);

        public void Rotate(Vector3 eulers, Space relativeTo) => Turn(Quaternion.Euler(eulers.x, eulers.y, eulers.z), relativeTo);

        void Turn(Quaternion turn, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * turn;
            else rotation = turn * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }
}
