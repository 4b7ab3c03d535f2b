/*
 * Scrolls two background pieces side by side in an endless loop. Each frame both move the same
 * distance in the m_bLeft direction at m_Speed. Any piece that passes the far limit is snapped to
 * the opposite limit, so it reappears behind the other piece.
 */
using UnityEngine;

public class BgTextureMove : MonoBehaviour
{
    [Tooltip("左侧背景")]
    public Transform m_GroundLeft;


    [Tooltip("右侧背景")]
    public Transform m_GroundRight;

    [Tooltip("true表示从右向左移动")]
    public bool m_bLeft = true;

    [Tooltip("移动速度")]
    public float m_Speed = 2F;

    [Tooltip("左侧最远x轴位置")]
    public float m_fMinX = -13.2F;

    [Tooltip("右侧最远x轴位置")]
    public float m_fMaxX = 13.2F;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        MoveBackGround();
    }

    private void MoveBackGround()
    {
        // Moving left, a piece wraps once its local x reaches m_fMinX. With the defaults, a piece
        // at -13.2 jumps to 13.2 and keeps its y and z.
        if (m_bLeft == true)
        {
            m_GroundLeft.Translate(Vector3.left * m_Speed * Time.deltaTime);
            m_GroundRight.Translate(Vector3.left * m_Speed * Time.deltaTime);

            if (m_GroundLeft.localPosition.x <= m_fMinX)
            {
                ItemMove(m_GroundLeft, m_fMaxX);
            }
            if (m_GroundRight.localPosition.x <= m_fMinX)
            {
                ItemMove(m_GroundRight, m_fMaxX);
            }
        }
        else
        {
            m_GroundLeft.Translate(Vector3.right * m_Speed * Time.deltaTime);
            m_GroundRight.Translate(Vector3.right * m_Speed * Time.deltaTime);

            if (m_GroundLeft.localPosition.x >= m_fMaxX)
            {
                ItemMove(m_GroundLeft, m_fMinX);
            }
            if (m_GroundRight.localPosition.x >= m_fMaxX)
            {
                ItemMove(m_GroundRight, m_fMinX);
            }
        }
    }

    /// <summary>
    /// Only x is replaced, so the vertical layout and depth stay as placed in the scene.
    /// </summary>
    private void ItemMove(Transform target, float xPos)
    {
        target.localPosition = new Vector3(xPos, target.localPosition.y,target.localPosition.z);
    }
}
