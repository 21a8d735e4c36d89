/*
 * Shows damage numbers near the player by recycling HUD labels. HUD(damage) takes a label from a
 * queue, or instantiates one from the hudText prefab when the queue is empty, then sets its text
 * and restarts it. Each label queues itself back through pushPoolLand when its timer runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class HudText : MonoBehaviour
{
    //敌人受伤害后显示伤害值的脚本，用于实现伤害值的显示效果。
    public GameObject hudText;
    Vector3 mTarget;
    Vector3 mScreen;
    Vector3 mPoint;
    public Animator animator;
    //进场的Hud特效挂载在UI界面上
    Queue<HUD> PoolLandList = new Queue<HUD>();

    private static HudText instance;
    /// <summary>
    /// On first access, searches the scene for an existing HudText. It stays null if none exists,
    /// and HUD.Scroll checks for that before returning labels.
    /// </summary>
    public static HudText Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<HudText>();
            }
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    HUD GetPoolLand()
    {
        HUD p = null;
        //队列里没有,就实例化一个出来
        if (PoolLandList.Count <= 0)
        {
            GameObject R = Instantiate(hudText);
            R.transform.parent = this.transform;
            p = R.GetComponent<HUD>();
        }
        else
            p = PoolLandList.Dequeue();
        return p;
    }

    /// <summary>
    /// Hides the label before queueing it, so pooled labels stay inactive until initHud reactivates
    /// them.
    /// </summary>
    public void pushPoolLand(HUD hud)
    {
        hud.gameObject.active = false;
        PoolLandList.Enqueue(hud);
    }

    // 增加Hud节点
    public void HUD(int damage)
    {
        //获得角色在屏幕中的坐标位置
        if (GameManager.Instance.player == null)
        {
            return;
        }
          
        HUD p = GetPoolLand();
        p.setText(damage);

        // 计算出相对于canvas的坐标作为Hud节点的位置
        //获得Hud节点的位置
        mTarget = this.transform.InverseTransformPoint(GameManager.Instance.player.transform.position);
        p.initHud(mTarget);
        // Restarts the background animation from time 0 on layer 0 for every hit.
        animator.Play("HUDbgAnimation",0,0);
    }
}
