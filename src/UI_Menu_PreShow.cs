/*
 * Awake publishes the instance as a static, which the menus use to drive the models. Each show
 * call removes the model already in its place before creating the next, so each place holds at
 * most one model. The fit arrays are indexed by slots 1 and 2, which leaves index 0 unused.
 */
using GameCommon;
using UnityEngine;

// The menu's preview models: the chosen role and pet, and on UI_SelFit the two fit roles (slots 1
// and 2) and the merged role 101 between them.
public class UI_Menu_PreShow : MonoBehaviour
{
    /// <summary>
    /// This is the most recently awoken instance; an earlier one is overwritten.
    /// </summary>
    public static UI_Menu_PreShow Instance { get; private set; }

    public Transform roleSlot;
    public Transform petSlot;
    public Transform fitSlot1;
    public Transform fitSlot2;
    public Transform fitCenter;

    private GameObject role;
    private GameObject pet;
    private GameObject fitObject;
    private GameObject[] fits = new GameObject[3];
    /// <summary>
    /// Holds the role id last placed in each fit slot, so RoleFitChange can find a model by its
    /// role.
    /// </summary>
    private int[] fitRoles = new int[3];

    void Awake()
    {
        Instance = this;
    }

    GameObject CreateRole(int roleID, Transform slot)
    {
        GameObject go = PlayerAssetManager.CreatePlayer(RoleAssetmanager.Instance.GetRoleData(roleID), 5);
        return AssetLoader.AttachObject(go, slot.gameObject, false);
    }

    static void Remove(GameObject go)
    {
        if (go != null)
        {
            // Unity destroys the object at the end of the frame, so the old model lingers until
            // then.
            Destroy(go);
        }
    }

    public void RoleShow(int roleID)
    {
        DesCurrentRole();
        role = CreateRole(roleID, roleSlot);
    }

    public void PetShow(int petID)
    {
        DesCurrentPet();
        if (petID > 0)
        {
            // Pet ids are 1-based rows of the "Pet" table; for example, id 3 uses row index 2.
            string model = DataFileManager.Instance.GetData<PetData>("Pet")[petID - 1].Model;
            pet = AssetLoader.AttachObject(PetAssetManager.CreatPet(model, 5), petSlot.gameObject, false);
        }
    }

    public void RoleFit(int roleID, int slot)
    {
        Remove(fits[slot]);
        // Slot 1 uses fitSlot1, and any other slot uses fitSlot2.
        fits[slot] = CreateRole(roleID, slot == 1 ? fitSlot1 : fitSlot2);
        fitRoles[slot] = roleID;
    }

    // Sizes the fit model of roleID by UI_Menu_Preview.isScale (smaller while role 2 is not owned).
    public void RoleFitChange(int roleID)
    {
        for (int i = 1; i < fits.Length; i++)
        {
            if (fits[i] != null && fitRoles[i] == roleID)
            {
                // isScale true gives scale 1, and false gives 0.8.
                fits[i].transform.localScale = Vector3.one * (UI_Menu_Preview.isScale ? 1f : 0.8f);
            }
        }
    }

    // The merge: both fit models fly to the centre wrapped in effects tagged "Effect".
    public void RoleFitMove()
    {
        for (int i = 1; i < fits.Length; i++)
        {
            if (fits[i] != null)
            {
                iTween.MoveTo(fits[i], iTween.Hash("position", fitCenter.position, "time", 2f));
                EffectAssetManager.CreateEffect("Effect_Role_Fit", fits[i].transform, e => e.tag = "Effect");
            }
        }
    }

    public void RoleTransformFit(int index)
    {
        DesCurrentRoleFitObject();
        // Always builds role 101 at the centre, replacing the previous merged model.
        fitObject = CreateRole(101, fitCenter);
    }

    public void DesCurrentFit()
    {
        Remove(fits[1]);
        Remove(fits[2]);
        // These are cleared so RoleFitChange and RoleFitMove skip the removed slots.
        fits[1] = fits[2] = null;
    }

    public void DesCurrentRoleFitObject()
    {
        Remove(fitObject);
        fitObject = null;
    }

    public void DesCurrentPet()
    {
        Remove(pet);
        pet = null;
    }

    public void DesCurrentRole()
    {
        Remove(role);
        role = null;
    }
}
