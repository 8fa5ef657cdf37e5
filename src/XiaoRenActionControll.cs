/*
 * Each frame the public actType is truncated to an integer, clamped to 1–2, and written to the
 * Animator's actType parameter only when the value differs. For example, 2.7 becomes 2 and 0.5
 * becomes 1.
 */
using UnityEngine;

public class XiaoRenActionControll : MonoBehaviour
{

    public XiaoRenActionControll()
    {
    }

    public Animator animator;
    public float actType = 1;

    public void Start()
    {

    }

    void Update()
    {
        int nValue = (int)actType;
        if (nValue < 1)
        {
            nValue = 1;
        }
        else if (nValue > 2)
        {
            nValue = 2;
        }
        int nOldValue = animator.GetInteger("actType");
        if (nOldValue != nValue)
        {
            animator.SetInteger("actType", nValue);
        }
    }
}
