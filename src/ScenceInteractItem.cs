/*
 * Represents a scene item the player can touch. Assigning InnerData places and orients the object,
 * loads its model from the type config and builds a trigger collider sized to that model. Trigger
 * and collision callbacks work out which face of the collider was touched. They then send the item
 * to the other object as OnMeetScenceInteractItem or OnFarawayScenceInteractItem. ChangeItemType
 * strips the object back to this component and reassigns InnerData, rebuilding it as another type.
 * colliderSize, filled by SetCollider, feeds the face test.
 */
using UnityEngine;
using GameCommon;

// 场景中的交互物体
public class ScenceInteractItem : MonoBehaviour
{
    public SceneRoot sRoot;
    /// <summary>
    /// Result of the last CalcSide; it keeps its old value when no face test passes.
    /// </summary>
    public TouchSide touchSide;

    public System.Action DoLoad;
    public int id = 0;
    public Vector3 colliderSize = Vector3.one;
    /// <summary>
    /// World position the InnerData setter moves the object to, so it must be set before InnerData
    /// is assigned.
    /// </summary>
    public Vector3 worldPos = Vector3.zero;
    [HideInInspector]
    [SerializeField]
    private InteractItem _data = new InteractItem();

    // 获取墩接近边界 1上 2下 3前 4后 5右 6左
    private void CalcSide(Transform other)
    {
        // The other object's position, raised 0.3, is taken into this item's local space and
        // normalized, so each dot product below is the cosine of its angle to a local axis.
        Vector3 direction = transform.InverseTransformPoint(other.position + Vector3.up * 0.3f).normalized;
        // Cone limits come from the collider's proportions. Example: colliderSize y 2 and z 2 give
        // atan(1) = 45 degrees and a cosine of 0.707, so Up needs the direction within 45 degrees
        // of local up.
        float angleN = Mathf.Cos(Mathf.Atan(colliderSize.z / colliderSize.y));
        // For these two monster types the threshold drops by 0.08, which widens the Up and Down
        // cones; it is left unchanged when already 0.08 or less.
        angleN = (InnerData.type == InteractItemType.BossRangedMonster || InnerData.type == InteractItemType.ArmourMonster) && angleN > 0.08f ? angleN - 0.08f : angleN;
        float angleR = Mathf.Cos(Mathf.Atan(colliderSize.y / colliderSize.z));
        float angleL = Mathf.Cos(Mathf.Atan(colliderSize.y / colliderSize.x));

        // Faces are tested in the order up, down, forward, back, right, left, and the first match
        // wins.
        if (Vector3.Dot(direction, Vector3.up) > angleN)
        {
            touchSide = TouchSide.Up;
        }
        else if (Vector3.Dot(direction, Vector3.down) > angleN)
        {
            touchSide = TouchSide.Down;
        }
        else if (Vector3.Dot(direction, Vector3.forward) > angleR)
        {
            touchSide = TouchSide.Forward;
        }
        else if (Vector3.Dot(direction, Vector3.back) > angleR)
        {
            touchSide = TouchSide.Back;
        }
        else if (Vector3.Dot(direction, Vector3.right) > angleL)
        {
            touchSide = TouchSide.Right;
        }
        else if (Vector3.Dot(direction, Vector3.left) > angleL)
        {
            touchSide = TouchSide.Left;
        }
    }

    public enum TouchSide
    {
        None = 0,
        Up = 1,
        Down = 2,
        Forward = 3,
        Back = 4,
        Right = 5,
        Left = 6
    }

    public InteractItem InnerData
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value;

            // Unity's null check on a destroyed object: the data is kept but nothing is applied.
            if (!transform)
            {
                return;
            }

            transform.position = worldPos;
            transform.localRotation = Quaternion.Euler(Helper.ToUnityVector3(_data.rotation));
            transform.localScale = Helper.ToUnityVector3(_data.scale);

            if (UnityEngine.Application.isEditor)
            {
                gameObject.name = (_data.displayName == string.Empty) ? "[No Name]" : _data.displayName;
            }

            // 拉取模型资源
            InteractConfig config = ScenceInteractObjectManager.Instance.GetObjectConfig(_data.type);
            // Empty when no config matches the type or when modelId is past the end of resList.
            string fileName = (config != null) ? (_data.modelId < config.resList.Count ? config.resList[_data.modelId] : string.Empty) : string.Empty;

            // BlankObject and items without a model get a collider built from a unit box at the item
            // instead of a loaded model.
            if (!string.IsNullOrEmpty(fileName) && _data.type != InteractItemType.BlankObject)
            {
                // Asynchronous: the model is attached as a child and the collider is built only
                // when the callback runs, and a null result leaves the item without a collider.
                InteractAssetManager.Instance.CreateItem(fileName, (GameObject obj) =>
                    {
                        if (obj != null)
                        {
                            var modelObj = AssetLoader.AttachObject(obj, gameObject, false);
                            SetCollider(modelObj);
                        }
                    });
            }
            else
            {
                SetCollider(null, true);
            }
        }
    }

    // 更改物体类型
    public void ChangeItemType(InteractItemType itemType, int modelId = -1)
    {
        //销毁子物体
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            // Children are destroyed from the last index down because DestroyImmediate shifts the
            // remaining indices.
            UnityEngine.Object.DestroyImmediate(transform.GetChild(i).gameObject);
        }

        //销毁ScenceInteractItem除外的脚本
        var components = gameObject.GetComponents<Component>();
        foreach (var component in components)
        {
            // Transform cannot be removed, so it and this component are the only ones kept.
            if (component.GetType() == typeof(ScenceInteractItem) || component.GetType() == typeof(Transform)) continue;
            UnityEngine.Object.DestroyImmediate(component);
        }

        //新建物体添加到ScenceInteractItem
        InteractItem info = new InteractItem();
        info.type = itemType;
        // -1 keeps the current model index.
        info.modelId = modelId == -1 ? InnerData.modelId : modelId;
        info.displayName = "金币";
        info.position = InnerData.position;
        info.rotation =InnerData.rotation;
        info.scale = InnerData.scale;
        // Without this param SetCollider builds nothing.
        info.AddParam<IIParam_Collider>();
        // Reruns the setter, which loads the new model and collider and also moves the object back
        // to worldPos.
        InnerData = info;
    }

    // 创建物体碰撞
    public void SetCollider(GameObject go, bool noModel = false)
    {
        // A null model is accepted only with noModel set, which gives a 1×1×1 box at the item's
        // position.
        if (go == null && !noModel) return;
        IIParam_Collider p = _data.GetParam<IIParam_Collider>();
        if (p == null) return;

        Bounds bounds = go ? Helper.GetBounds(go) : new Bounds(transform.position, Vector3.one);
        // A collider type of None falls back to Box.
        IIParam_Collider.ColliderType t = (p.colliderType == IIParam_Collider.ColliderType.None) ? IIParam_Collider.ColliderType.Box : p.colliderType;
        if (t == IIParam_Collider.ColliderType.Mesh)
        {
            // Mesh colliders skip the bounds-based sizing below.
            var c = gameObject.AddComponent<MeshCollider>();
            c.isTrigger = true;
            NGUITools.SetLayer(gameObject, (int)ELayerMask.ItemAndTrap);
            return;
        }

        Vector3 center = bounds.center;
        // Bounds are in world units, and dividing by lossyScale gives local collider units.
        // Example: world size (4, 2, 2) at scale 2 gives (2, 1, 1).
        Vector3 size = new Vector3(bounds.size.x / transform.lossyScale.x, bounds.size.y / transform.lossyScale.y, bounds.size.z / transform.lossyScale.z);
        center = transform.InverseTransformPoint(center);

        if (t == IIParam_Collider.ColliderType.Box)
        {
            var c = gameObject.AddComponent<BoxCollider>();
            if (p.customSize)
            {
                c.center = Helper.ToUnityVector3(p.center);
                c.size = Helper.ToUnityVector3(p.size);
                colliderSize = c.size;
            }
            else
            {
                c.center = center;
                c.size = size;
                // A near-flat model gets a minimum x size of 0.5, but colliderSize keeps the
                // unwidened size.
                if (c.size.x < 0.01f) // 默认碰撞尺寸
                {
                    c.size = new Vector3(0.5f, c.size.y, c.size.z);
                }
                colliderSize = size;
            }
            c.isTrigger = true;
        }
        else if (t == IIParam_Collider.ColliderType.Sphere)
        {
            var c = gameObject.AddComponent<SphereCollider>();
            if (p.customSize)
            {
                c.center = Helper.ToUnityVector3(p.center);
                c.radius = p.radius;
            }
            else
            {
                c.center = center;
                // Half the bounds diagonal, so the sphere encloses the box. Example: size (2, 2,
                // 1) has diagonal 3 and radius 1.5. colliderSize is not updated for spheres.
                c.radius = size.magnitude / 2;
            }
            c.isTrigger = true;
        }
        NGUITools.SetLayer(gameObject, (int)ELayerMask.ItemAndTrap);
    }

    // 玩家进入事件
    public void InteractWith(GameObject go)
    {
        // Sends the same meet message a trigger would, without recomputing touchSide.
        if (go != null)
        {
            go.SendMessage("OnMeetScenceInteractItem", this, SendMessageOptions.DontRequireReceiver); //可能是玩家
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts are reported only in Follow or FollowX mode or with missing data; touchSide is
        // computed first so the receiver can read it.
        if (InnerData == null || InnerData.mode == InteractItem.InteractModel.Follow || InnerData.mode == InteractItem.InteractModel.FollowX)
        {
            CalcSide(other.transform);
            other.SendMessage("OnMeetScenceInteractItem", this, SendMessageOptions.DontRequireReceiver); //可能是玩家
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (InnerData == null || InnerData.mode == InteractItem.InteractModel.Follow || InnerData.mode == InteractItem.InteractModel.FollowX)
        {
            // Leaving does not recompute touchSide, so it keeps the side from the last entry.
            other.SendMessage("OnFarawayScenceInteractItem", this, SendMessageOptions.DontRequireReceiver); //可能是玩家
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (InnerData == null || InnerData.mode == InteractItem.InteractModel.Follow || InnerData.mode == InteractItem.InteractModel.FollowX)
        {
            CalcSide(other.transform);
            other.gameObject.SendMessage("OnMeetScenceInteractItem", this, SendMessageOptions.DontRequireReceiver); //可能是玩家
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (InnerData == null || InnerData.mode == InteractItem.InteractModel.Follow || InnerData.mode == InteractItem.InteractModel.FollowX)
        {
            other.gameObject.SendMessage("OnFarawayScenceInteractItem", this, SendMessageOptions.DontRequireReceiver); //可能是玩家
        }
    }

    // 落到地面
    public bool FallToEarth(ref Vector3 pos)
    {
        RaycastHit rh;
        // Casts down from 3 above pos, up to 50 units; on any miss pos is left unchanged and false
        // is returned.
        if (Physics.Raycast(pos + Vector3.up * 3, -Vector3.up, out rh, 50))
        {
            // When the ray hits this item itself, a second cast from that point looks for the
            // surface below it.
            if (rh.transform == transform)
            {
                if (Physics.Raycast(rh.point, -Vector3.up, out rh, 50))
                {
                    pos = rh.point;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            pos = rh.point;
            return true;
        }
        else
        {
            return false;
        }
    }

    // DebugDraw
    private void OnDrawGizmosSelected()
    {
        if (UnityEngine.Application.isEditor)
        {
            // The move path is drawn in black when it has at least two points.
            IIParam_Move param = _data.GetParam<IIParam_Move>();
            if (param != null && param.points.Count > 1)
            {
                iTween.DrawPath(Helper.ToWorldPoints(transform, Helper.ToUnityVector3List(param.points)).ToArray(), Color.black);
            }
        }
    }
}
