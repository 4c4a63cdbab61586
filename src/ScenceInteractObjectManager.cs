/*
 * Builds the interactive objects of a scene and streams them in and out around the player. A
 * Load_Interact_Objects event starts AddObjects, which looks up the cached item list for the scene
 * and creates one object per entry. In endless mode most items are only queued at first. Update
 * loads the head of the ready queue once it is close enough ahead of the player, and destroys the
 * head of the done queue once it is far enough behind. ConfigMode attaches behaviour components by
 * item type after the data is assigned, and CreatItem builds single items at runtime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

// 环境交互物体管理器
[RequireComponent(typeof(DontDestroy))]
public class ScenceInteractObjectManager : MonoBehaviour
{
    /// <summary>
    /// Numbers items from 1 on each scene load; it is reset at the start of AddObjects.
    /// </summary>
    private static int _Guid = 0;
    /// <summary>
    /// Parent of deferred items, created on first use and destroyed by Clear.
    /// </summary>
    private GameObject allRoot = null;
    
    // 横坐标相对主角最大前向距离
    public const int forwardMax = 12;

    private static ScenceInteractObjectManager _Instance = null;
    public static ScenceInteractObjectManager Instance { get { return _Instance; } }

    public List<DataOwner_InteractItem> _DataCache = new List<DataOwner_InteractItem>();
    private List<InteractConfig> _InteractDefines = new List<InteractConfig>();
    private Queue<ScenceInteractItem> readyQueue = new Queue<ScenceInteractItem>();
    private Queue<ScenceInteractItem> doneQueue = new Queue<ScenceInteractItem>();

    private Transform mTrans;
    /// <summary>
    /// A loaded item is destroyed once the player is more than this many units past it in z.
    /// </summary>
    private int backMax = 10;

    public Transform playerTransform
    {
        get
        {
            if (mTrans == null)
            {
                // Refetched whenever the cached transform is gone, such as after a revive destroys
                // the old player.
                mTrans = GameFlow.Instance.LocalPlayerObj.transform;
            }
            return mTrans;
        }
    }

    void Start()
    {
        // Instance stays null until Start runs, so callers before then get null.
        _Instance = this;
        _DataCache.Add(new DataOwner_InteractItem());
        _InteractDefines = DataFileManager.Instance.GetData<InteractConfig>("InteractConfig");
    
        GlobalEvent.Instance.Subscribe("Load_Interact_Objects", OnEvent);
    }

    void OnDestroy()
    {
        GlobalEvent.Instance.Unsubscribe("Load_Interact_Objects", OnEvent);
    }

    void OnEvent(string eventId, object para)
    {
        if (eventId == "Load_Interact_Objects")
        {
            // Runs as a coroutine, so loading begins on the next frame.
            StartCoroutine("AddObjects", para as SceneRoot);
        }
    }

    // 统一内存管理---预加载栈，后退栈
    void Update()
    {
        if (!GameFlow.Instance.LocalPlayerObj)
            return;

        // 非游戏状态下不进行移出处理
        if (GameFlow.Instance.CurrentState != (long)GameState.GameMode_Endless && GameFlow.Instance.CurrentState != (long)GameState.GameMode_BossMode)
            return;

        // Only the head is examined, so items load in queue order, at most one per frame; a nearer
        // item waits behind any item queued before it.
        if (readyQueue.Count != 0)
        { 
            ScenceInteractItem item = readyQueue.Peek();
            // Example: with the player at z 100 and the item at z 111, 11 < 12, so the item loads.
            if (item.worldPos.z - playerTransform.position.z < forwardMax)
            {
                item.DoLoad();  //创建物体资源
            }			
        }

        if (doneQueue.Count != 0)
        {
            ScenceInteractItem item = doneQueue.Peek();
            if (item == null)
            {
                // Items destroyed elsewhere are dropped from the queue.
                doneQueue.Dequeue();
            }
            else if (playerTransform.position.z - item.worldPos.z > backMax)
            {
                Destroy(item.gameObject);
                doneQueue.Dequeue();
            }
        }
    }

    // 清理工作
    public void Clear()
    {
        readyQueue.Clear();
        doneQueue.Clear();
        // Items built under the scene root are in neither the queues nor allRoot, so this leaves
        // them alone.
        Destroy(allRoot);
    }

    // 加场景物体
    IEnumerator AddObjects(SceneRoot sRoot)
    {
        yield return null;

        _Guid = 0;
        string fileName = "InteractObjects_" + sRoot.ResName;
        Debuger.Log("load file :" + fileName);
        // Matched on the resource name, so the scene's data must already be in the cache.
        DataOwner_InteractItem iiContainer = _DataCache.Find(ii => ii.resName == fileName);

        foreach (var ii in iiContainer.items)
        {
            AddObject(ii.GetII(), sRoot);
        }

        // Sent once every entry has an object, though deferred entries are not yet loaded.
        GlobalEvent.Instance.Notify("Event_Load_Scene_Ok_G", null);
    }

    // 创建游戏物体
    private void AddObject(InteractItem ii, SceneRoot sRoot)
    {
        if (sRoot == null)
            return;

        if (allRoot == null)
        {
            allRoot = new GameObject("_ScenceInteractObjects");
        }

        GameObject go = new GameObject("[Interact Item]");
        ScenceInteractItem scenceInteractItem = go.AddComponent<ScenceInteractItem>();
		scenceInteractItem.id = ++_Guid;
        scenceInteractItem.sRoot = sRoot;

        // Down obstacles, and every item outside endless mode, are built at once under the scene
        // root and are never streamed.
        if (ii.type == InteractItemType.DownObstacle || GameFlow.Instance.CurrentState != (long)GameState.GameMode_Endless)
        {
            go.transform.parent = sRoot.transform;
            // worldPos is set before InnerData because the setter moves the object there.
            scenceInteractItem.worldPos = sRoot.transform.TransformPoint(Helper.ToUnityVector3(ii.position));
            scenceInteractItem.InnerData = ii;
            ConfigMode(scenceInteractItem);
        }
        else
        {
            go.transform.parent = allRoot.transform;
            scenceInteractItem.worldPos = sRoot.transform.TransformPoint(Helper.ToUnityVector3(ii.position));
            // DoLoad runs only from Update on the ready queue's head, so the dequeue here removes
            // this same item.
            scenceInteractItem.DoLoad = () =>
            {
                scenceInteractItem.InnerData = ii;
                ConfigMode(scenceInteractItem);
                doneQueue.Enqueue(readyQueue.Dequeue());
            };
            readyQueue.Enqueue(scenceInteractItem);
        }
    }

    // 操作用z坐标排序器
    public class ZOrderComparer : IComparer<InteractItem>
    {
        /// <summary>
        /// Orders items by ascending z; equal z compares as 0.
        /// </summary>
        public int Compare(InteractItem x, InteractItem y)
        {
            float kx = x.position.z;
            float ky = y.position.z;
            if (kx > ky)
            {
                return 1;
            }
            else if (kx < ky)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    // 获取物体类型信息
    public InteractConfig GetObjectConfig(InteractItemType t)
    {
        // Null when no config has the type; the InnerData setter then treats the item as having no
        // model.
        return _InteractDefines.Find(c => c.type == t);
    }

    // 配置模式
    private void ConfigMode(ScenceInteractItem item)
    {
        if (item == null)
            return;

        // ConfigMode runs after InnerData is set, so the type is known; continuous coin types get
        // nothing added.
        InteractItemType t = item.InnerData.type;

        //导弹
        if (t == InteractItemType.MissileMonster)
        {
            item.gameObject.AddComponent<MissileControl>();
        }
        // 铠甲怪兽移动
        else if (t == InteractItemType.ArmourMonster)
        {
            item.gameObject.AddComponent<ArmourMonsterControl>();
        }
        else if (t == InteractItemType.MeleeMonster
            || t == InteractItemType.RangedMonster
            || t == InteractItemType.FlyMonster
            || t == InteractItemType.BossMeleeMonster
            || t == InteractItemType.BossRangedMonster
            )
        {
            item.gameObject.AddComponent<MonsterControl>();
        }
        // 宝箱类添加抖动效果
        else if (t == InteractItemType.CoinNormalCW)
        {
            Hashtable args = new Hashtable();
            // An endless ping-pong shake of 50 degrees about x, taking one second per swing.
            args.Add("x", 50);
            args.Add("time", 1f);
            args.Add("looptype", iTween.LoopType.pingPong);
            args.Add("easeType", iTween.EaseType.linear);
            iTween.ShakeRotation(item.gameObject, args);
        }
        // 连续型金币
        else if (t == InteractItemType.AttachCoin
                || t == InteractItemType.LineCoin
                || t == InteractItemType.ConvexCoin
                )
        {

        }
        // 传送道具
        else if (t == InteractItemType.TransportItem || t == InteractItemType.Task_Count)
        {
            item.gameObject.AddComponent<TransportControl>();
        }
        // The hanging gold coin (its model 1) is taken as the player passes under it.
        else if (t == InteractItemType.Coin_Gold && item.InnerData.modelId == 1)
        {
            item.gameObject.AddComponent<CoinControl>();
        }
        // 读取附加数据
        else if (t == InteractItemType.CoinNormal)
        {
            string bubble = item.InnerData.simpleData;
        }
    }

    // 根据类型选取列表
    public List<ScenceInteractItem> GetItemsByType(InteractItemType type, SceneRoot root = null)
    {
        return new List<ScenceInteractItem>();
    }

    // 创建互动对象
    public ScenceInteractItem CreatItem(InteractItemType itemType, Vector3 worldPos, int modelId = -1)
    {
        ScenceInteractItem item = new GameObject("CreatItem").AddComponent<ScenceInteractItem>();
        InteractItem info = new InteractItem();
        info.type = itemType;
        // -1 picks model 0.
        info.modelId = modelId == -1 ? 0 : modelId;
        info.position = new InteractVector3<float>(0, 0, 0);
        info.rotation = new InteractVector3<float>(0, 0, 0);
        info.scale = new InteractVector3<float>(1, 1, 1);
        info.AddParam<IIParam_Collider>();
        // The setter first places the object at worldPos, still zero here; the next line moves it
        // to the requested point.
        item.InnerData = info;
        item.transform.position = worldPos;
        if (itemType == InteractItemType.SkyArea)
        {
            item.gameObject.GetComponent<BoxCollider>().size = new Vector3(20f, 20f, 0.2f);
        }
        return item;
    }

    // 创建可复用的道具对象
    public ScenceInteractItem CreateRandomItem(Vector3 startPos)
    {
        ScenceInteractItem item = null;

        // Integer range 0 to 4; only 0 and 3 create an item, so the result is null in three cases
        // out of five.
        int rand = Random.Range(0, 5);
        switch (rand)
        {
            case 0:
                item = CreatItem(InteractItemType.PandoraCrate, startPos - new Vector3(0, 0.8f, 0));
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                item = CreatItem(InteractItemType.QTEAttachItem, startPos - new Vector3(0, 0.8f, 0));
                break;
            case 4:
                break;
            default:
                break;
        }

        return item;
    }
}
