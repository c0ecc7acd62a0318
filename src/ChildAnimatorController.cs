/*
 * Applies one playback speed, m_speed as it stands at Start, to every Animator on this object and
 * its children; later edits to m_speed have no effect because setSpeed runs only once.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 管理所有子级动画
/// </summary>
public class ChildAnimatorController : MonoBehaviour
{
    public float m_speed = 1;
    System.Collections.Generic.List<Animator> animatorList = new System.Collections.Generic.List<Animator>();

    // Use this for initialization
    void Start()
    {
        animatorList = new System.Collections.Generic.List<Animator>(this.GetComponentsInChildren<Animator>()).ToList();
        setSpeed(m_speed);
    }

    private void setSpeed(float speed)
    {
        foreach (Animator anim in animatorList)
        {
            anim.speed = speed;
        }
    }

}
