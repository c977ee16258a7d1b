/*
 * Base component for creatures: it holds public per-creature state fields and declares an
 * attack-receiving entry for subclasses to override. It also drops a shadow transform onto the
 * scene surface below the body centre.
 */
using UnityEngine;

//生物实体类
public class Biont : MonoBehaviour {
    public Transform shadowTF;                          //生物影子
    [System.NonSerialized]
    public Transform myTF;                              //生物自身的Transform组件
    public AnimatorStateInfo curAnimatorStateInfo;      //当前Animator状态
    [System.NonSerialized]
    public Vector3 bodyCenterV3;                        //生物中心点
    [System.NonSerialized]
    public bool isDead;                                 //生物是否死亡的状态
    [System.NonSerialized]
    public DeBuff curDebuffType;                        //生物当前产生的Debuff状态
    [System.NonSerialized]
    public bool isCollideGround;                        //生物是否接触地面
    [System.NonSerialized]
    public bool isCollideWall;                          //生物是否接触墙壁，要使用到该变量，请开启对应的碰撞检测
    

    //受到攻击时调用，注意攻击流程（在子类中调用）

    public virtual void SetReceiveAttack(int attack, Vector3 force)
    {
        // Forwards to the full overload with no crit, the Normal hurt effect and no debuff, so a
        // subclass only needs to override the full overload.
        SetReceiveAttack(attack, force, false, hurtEffectType.Normal, DeBuff.Null);
    }

    //受到攻击时调用，注意攻击流程（在子类中调用）
    public virtual void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType = hurtEffectType.Normal, DeBuff deBuff = DeBuff.Null)
    {
    }

    //生成影子投射轨迹（自动投射到地面或其他物体）
    public void SetShadow()
    {
        if (shadowTF == null)
            return;
        RaycastHit hit;
        // Casts straight down up to 300 units from bodyCenterV3, hitting only layers in
        // Data.self.sceneLayerMask.
        if (Physics.Raycast(bodyCenterV3, -Vector3.up, out hit, 300, Data.self.sceneLayerMask))
        {
            // Lifts the shadow 0.03 above the hit point so it rests on the surface instead of
            // inside it.
            shadowTF.position = hit.point + Vector3.up * 0.03f;
        }
        else
        {
            // When nothing is below, the shadow is parked at the ray's far end, 300 below the
            // body.
            shadowTF.position = bodyCenterV3 - Vector3.up * 300;
        }
    }
}
