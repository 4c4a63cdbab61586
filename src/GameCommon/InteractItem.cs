/*
 * Serializable description of a placed interact item: its type, model, transform stored as float
 * triples, and a list of typed parameter blocks for collider, movement and camera settings.
 * GetParam returns the first block of the requested type, or null, and AddParam appends a new one;
 * Helper converts the triples to and from Unity vectors.
 */
using System.Collections.Generic;

namespace GameCommon
{
    public class InteractVector3<T>
    {
        public T x;
        public T y;
        public T z;

        public InteractVector3(T x, T y, T z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class InteractItemParam
    {
    }

    public class IIParam_Collider : InteractItemParam
    {
        public enum ColliderType
        {
            None,
            Box,
            Sphere,
            Mesh
        }

        public ColliderType colliderType;
        public bool customSize;
        public InteractVector3<float> center;
        public InteractVector3<float> size;
        public float radius;
    }

    public class IIParam_Move : InteractItemParam
    {
        public float costTime;
        /// <summary>
        /// The point list starts empty, so a newly created block never has a null list.
        /// </summary>
        public List<InteractVector3<float>> points = new List<InteractVector3<float>>();
    }

    public class IIParam_Camera : InteractItemParam
    {
        public InteractVector3<float> targetPos;
        public InteractVector3<float> targetRot;
    }

    public class InteractItem
    {
        public enum InteractModel
        {
            Follow,
            FollowX
        }

        public InteractItemType type;
        public int modelId;
        public string displayName = string.Empty;
        public InteractVector3<float> position;
        public InteractVector3<float> rotation;
        public InteractVector3<float> scale;
        public InteractModel mode;
        public string simpleData = string.Empty;
        public List<InteractItemParam> parameters = new List<InteractItemParam>();

        public T GetParam<T>() where T : InteractItemParam
        {
            // The first block of type T wins, and null comes back when there is none;
            // CameraControl.Begin relies on that null.
            return parameters.Find(p => p is T) as T;
        }

        public T AddParam<T>() where T : InteractItemParam, new()
        {
            T p = new T();
            // No check is made for an existing block, so a second AddParam of the same type adds
            // one that GetParam never returns.
            parameters.Add(p);
            return p;
        }
    }
}
