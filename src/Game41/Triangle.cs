using UnityEngine;

namespace Game41
{
    /// <summary>
    /// One tile of the board. TriangleMgr sets its heights and colours and switches its state; the
    /// tile moves one step a frame and reports the end of each move or colour change through its
    /// events, which is what advances the board's counters.
    /// </summary>
    public class Triangle : MonoBehaviour
    {
        public GameObject m_gTriangle;
        public GameObject m_gTriangleDown;
        public GameObject m_gWildEffect;
        public GameObject m_gBonusEffect;

        public byte m_ColorIndex;
        public Texture m_DownTextureColor;
        public int rev;

        public float StartPosY;
        public float StopPosY;
        public float EndPosY;

        public enuStatus m_enuStatus = enuStatus.CREATE;

        public delegate void TriangleStop();
        public event TriangleStop m_TriangleStop;
        public delegate void TriangleStart();
        public event TriangleStart m_TriangleStart;
        public delegate void TriangleColorCheck();
        public event TriangleColorCheck m_TriangleColorCheck;

        private static float MoveSpeed = 1f;       // 每格移動距離
        private static int ColorFrames = 10;       // 變色所需幀數
        private int m_iTimer;
        private Color m_LightColor = Color.white;

        public enum enuStatus
        {
            CREATE,
            INIT,       // 由上方升到定位
            DISPEAR,    // 由定位落下消失
            DOWN,       // 由上方掉到定位(新顏色)
            GROUPMOVE,  // 中奬方塊離開
            DARK,       // 變暗
            LIGHT,      // 恢復亮色
            IDLE,
        }

        public void SwitchStatus(enuStatus e_enuStatus)
        {
            m_enuStatus = e_enuStatus;
            m_iTimer = 0;
            Vector3 pos = transform.localPosition;
            switch (e_enuStatus)
            {
                case enuStatus.INIT:
                case enuStatus.DOWN:
                    pos.y = StartPosY;
                    transform.localPosition = pos;
                    if (e_enuStatus == enuStatus.DOWN && m_gTriangleDown != null && m_DownTextureColor != null)
                    {
                        m_gTriangleDown.GetComponent<Renderer>().sharedMaterial.mainTexture = m_DownTextureColor;
                    }
                    break;
                case enuStatus.DARK:
                    m_LightColor = GetColor();
                    SetColor(m_LightColor * 0.5f);
                    break;
                case enuStatus.LIGHT:
                    SetColor(m_LightColor);
                    if (m_gWildEffect != null) m_gWildEffect.SetActive(false);
                    if (m_gBonusEffect != null) m_gBonusEffect.SetActive(false);
                    break;
            }
        }

        void Update()
        {
            Vector3 pos = transform.localPosition;
            switch (m_enuStatus)
            {
                case enuStatus.INIT:
                case enuStatus.DOWN:
                    pos.y = Mathf.Max(pos.y - MoveSpeed, StopPosY);
                    transform.localPosition = pos;
                    if (pos.y <= StopPosY)
                    {
                        m_enuStatus = enuStatus.IDLE;
                        if (m_TriangleStop != null) m_TriangleStop();
                    }
                    break;
                case enuStatus.DISPEAR:
                case enuStatus.GROUPMOVE:
                    pos.y = Mathf.Max(pos.y - MoveSpeed, EndPosY);
                    transform.localPosition = pos;
                    if (pos.y <= EndPosY)
                    {
                        m_enuStatus = enuStatus.IDLE;
                        if (m_TriangleStart != null) m_TriangleStart();
                    }
                    break;
                case enuStatus.DARK:
                case enuStatus.LIGHT:
                    if (++m_iTimer >= ColorFrames)
                    {
                        m_enuStatus = enuStatus.IDLE;
                        if (m_TriangleColorCheck != null) m_TriangleColorCheck();
                    }
                    break;
            }
        }

        private Color GetColor()
        {
            Renderer r = m_gTriangle != null ? m_gTriangle.GetComponent<Renderer>() : null;
            return (r != null && r.sharedMaterial != null) ? r.sharedMaterial.color : m_LightColor;
        }

        private void SetColor(Color c)
        {
            Renderer r = m_gTriangle != null ? m_gTriangle.GetComponent<Renderer>() : null;
            if (r != null && r.sharedMaterial != null)
            {
                r.sharedMaterial.color = c;
            }
        }
    }
}
