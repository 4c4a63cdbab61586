/*
 * Fades in the material of the first child's first child, raising its alpha from curAlpha by 0.08
 * every 0.2 seconds, and removes itself at full opacity.
 */
using UnityEngine;
using GameCommon;

public class EnergyShowControl : MonoBehaviour
{

    float minAlpha = 0;
    float maxAlpha = 1f;
    public float curAlpha = 0;
    float varifySpeed = 0.08f;
    public Material material;

    void Awake()
    {
        // Requires that grandchild to exist and to have a renderer.
        material = transform.GetChild(0).GetChild(0).gameObject.renderer.material;
        if (material == null)
        {
            print("托盘位置提示box颜色控制脚本无法进行，找不到托盘指示box的Material");
        }
        InvokeRepeating("ShowOut", 0f, 0.2f);
    }

    void ShowOut()
    {
        if (material == null)
        {
            return;
        }
        curAlpha += varifySpeed;
        curAlpha = Mathf.Clamp(curAlpha, minAlpha, maxAlpha);
        Color c = material.color;
        c.a = curAlpha;
        material.color = c;
        // Clamping lets this exact test succeed; starting from 0, the 13th call reaches 1, about
        // 2.4 seconds after Awake.
        if (curAlpha == 1f)
        {
            Destroy(this);
        }
    }
}
