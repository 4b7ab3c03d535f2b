/*
 * Records about one second of the Animator's motion once, then lets the left and right arrow keys
 * scrub back and forth through that recording.
 */
using System.Collections;
using UnityEngine;

public class Test_AnimSeek : MonoBehaviour
{
    Animator animator;
    const float kDuration = 1.0f;//动画的持续时间
    bool init;
    float m_CurTime;

    IEnumerator Start()
    {
        init = true;
        Debug.Log("start");
        animator = GetComponent<Animator>();

        animator.Rebind();
        animator.StopPlayback();
        animator.recorderStartTime = 0;

        // Records 31 steps of 0.0333 s each, about 1.03 s in total, into a 32-frame buffer.
        animator.StartRecording(32);

        for (int i = 0; i < 31; i++)
        {
            animator.Update(0.033333335f);
        }
        animator.speed = 0;
        yield return new WaitForEndOfFrame();
        animator.speed = 1;
        animator.StopRecording();
        Debug.LogFormat("{0},{1}", animator.recorderStartTime, animator.recorderStopTime);
        //启动PlayBack，准备对动画进行控制
        animator.StartPlayback();
    }

    void Update()
    {
        if (!init)
        {
            Start();
        }

        //获取向左向右方向，用于控制动画速度的正负
        int dir = 0;
        if (Input.GetKey(KeyCode.LeftArrow))
            dir = -1;
        if (Input.GetKey(KeyCode.RightArrow))
            dir = 1;

        // 这里会让UnityEngine.Animator调用AnimatorPlayback，最终让所有受UnityEngine.Animator控制的对象都“运动”起来。
        //注意，mc.normalizedTime = m_CurTime;是不行的，要控制它完成的播放时间，而不是比例。
        animator.playbackTime = m_CurTime;
        animator.Update(0);
        // Each frame a key is held moves the time by 0.014285714, so 70 frames move it by about
        // 1.0. Right wins when both keys are held, and the time wraps between 0 and kDuration.
        m_CurTime += 0.014285714f * dir;

        if (m_CurTime > kDuration)
            m_CurTime = 0.0f;
        if (m_CurTime < 0.0f)
            m_CurTime = kDuration;
    }
}
