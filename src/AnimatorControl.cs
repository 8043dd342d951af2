/*
 * Applies the animator's root motion by hand in OnAnimatorMove, taking rotation from the root and
 * position from the root or the parent.
 */
using UnityEngine;

public class AnimatorControl : MonoBehaviour
{

    Animator animator;
    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    void OnAnimatorMove()
    {
        AnimatorStateInfo clipInfo = animator.GetCurrentAnimatorStateInfo(0);
        // 取得根节点的旋转，对该模型应用。
        transform.rotation = animator.rootRotation;
        Vector3 walkPos = animator.rootPosition;
        if (clipInfo.IsName("Walk"))
        {
            // While Walk plays, position follows the parent instead of root motion.
            walkPos = transform.parent.position;
        }
        if (!name.Contains("monster04"))
            transform.position = walkPos;
    }
}
