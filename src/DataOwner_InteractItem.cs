/*
 * Stores map-editor interact items in a ScriptableObject, together with a resource name and a list
 * of wrappers. Each wrapper converts an InteractItem into Unity Vector3 fields. It also copies the
 * vectors of the collider, move and camera parameters into flat fields. GetII builds a new
 * InteractItem back from those fields. The parameter objects are shared by reference between the
 * source item, the wrapper and every item GetII builds, so writing the flat fields back changes
 * those same objects.
 */
using GameCommon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图编辑器中“InteractItem”的数据容器
/// </summary>
public class DataOwner_InteractItem : ScriptableObject
{
    public string resName = string.Empty;

    /// <summary>
    /// Marked Serializable so Unity can store wrappers inside the items list of the asset.
    /// </summary>
    [System.Serializable]
    public class InteractItemWrapper
    {
        public InteractItemType type;
        public int modelId;
        public string displayName = string.Empty;
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.zero;
        public InteractItem.InteractModel mode;
        public string simpleData = string.Empty;

        public IIParam_Collider collider;
        public IIParam_Move move;
        public IIParam_Camera camera;

        /// <summary>
        /// Replaced only when the source item has a move parameter; otherwise it stays an empty
        /// list.
        /// </summary>
        public List<Vector3> points = new List<Vector3>();
        public Vector3 center = default(Vector3);
        public Vector3 size = default(Vector3);

        public Vector3 targetPos = default(Vector3);
        public Vector3 targetRot = default(Vector3);

        public InteractItemWrapper(InteractItem ii)
        {
            type = ii.type;
            modelId = ii.modelId;
            displayName = ii.displayName;
            position = Helper.ToUnityVector3(ii.position);
            rotation = Helper.ToUnityVector3(ii.rotation);
            scale = Helper.ToUnityVector3(ii.scale);
            mode = ii.mode;
            simpleData = ii.simpleData;
            // If several parameters of the same kind are present, the last one wins, because each
            // match overwrites the field.
            ii.parameters.ForEach((InteractItemParam o) =>
                {
                    if (o is IIParam_Collider)
                    {
                        collider = o as IIParam_Collider;
                        center = Helper.ToUnityVector3(collider.center);
                        size = Helper.ToUnityVector3(collider.size);
                    }
                    if (o is IIParam_Move)
                    {
                        move = o as IIParam_Move;
                        points = Helper.ToUnityVector3List(move.points);
                    }
                    if (o is IIParam_Camera)
                    {
                        camera = o as IIParam_Camera;
                        targetPos = Helper.ToUnityVector3(camera.targetPos);
                        targetRot = Helper.ToUnityVector3(camera.targetRot);
                    }
                });
        }

        /// <summary>
        /// Makes a fresh InteractItem on every call, but adds the wrapper's own parameter instances
        /// and updates them in place from the flat fields.
        /// </summary>
        public InteractItem GetII()
        {
            InteractItem ii = new InteractItem();
            ii.type = type;
            ii.modelId = modelId;
            ii.displayName = displayName;
            ii.position = Helper.ToInteractVector3(position);
            ii.rotation = Helper.ToInteractVector3(rotation);
            ii.scale = Helper.ToInteractVector3(scale);
            ii.mode = mode;
            ii.simpleData = simpleData;

            // Only parameters the source item had are added, always in the order collider, move,
            // camera.
            if (collider != null)
            {
                ii.parameters.Add(collider);
                collider.size = Helper.ToInteractVector3(size);
                collider.center = Helper.ToInteractVector3(center);
            }
            if (move != null)
            {
                ii.parameters.Add(move);
                move.points = Helper.ToInteractVector3List(points);
            }
            if (camera != null)
            {
                ii.parameters.Add(camera);
                camera.targetPos = Helper.ToInteractVector3(targetPos);
                camera.targetRot = Helper.ToInteractVector3(targetRot);
            }
            return ii;
        }
    }

    /// <summary>
    /// Serialized by Unity as part of the asset.
    /// </summary>
    public List<InteractItemWrapper> items = new List<InteractItemWrapper>();
}
