/*
 * Drives the fight scenes. setFight turns on the 3D camera and render texture, shows the character
 * chosen by index and starts a two-layer caption, and setIdle hides them again. Start subscribes
 * onCallBackEvent to every character and bonus-effect listener, so animation events come back here
 * to shake the background panel, play CSoundPlayer clips or hide bonus effects. Nothing advances
 * on its own: an owner must call tick once per frame, so the caption and the shake are timed in
 * frames.
 */
using UnityEngine;

namespace Game08
{
    public class CAniManager : MonoBehaviour
    {
        public Camera m_3DCamera = null;
        public Transform m_tmBgPanel = null;
        public Animator[] m_aryAniWuKong = null;
        public CAniEventListener m_wuKongBonus = null;
        public CAniUnit[] m_aryAniPig = null;
        public CAniUnit m_aniZang = null;
        public CAniUnit[] m_aryAniMonk = null;
        public CAniUnit[] m_aryAniBull = null;
        public GameObject m_EffectFire = null;
        public GameObject m_3DTexture = null;
        public GameObject m_3DTextureTop = null;
        public UISprite m_spFightTxt = null;
        public UISprite m_spFightTxt02 = null;
        public GameObject[] m_objWuKongBonusEffect = null;

        /// <summary>
        /// Index of the WuKong animator now shown, or -1 when none is; setIdle uses it to choose
        /// between closeWuKong and closing m_playingUnit.
        /// </summary>
        private int m_iWuKongIndex = -1;
        private bool m_bTxtPlaying = false;
        private int m_iTickTime = 0;
        /// <summary>
        /// Last character unit started by setFight in cases 5 to 13; setIdle closes it only while
        /// no WuKong animator is active.
        /// </summary>
        private CAniUnit m_playingUnit = null;
        private Vector3 m_v3CameraPos;
        private Vector3 m_v3WuKongPos;
        private Vector3 m_v3txtScale;
        private Vector3 m_v3txtScale02;
        /// <summary>
        /// Only x ever changes: it is 250 for case 8 and goes back to 0 in
        /// setCameraOrthographic(false).
        /// </summary>
        private Vector2 m_v2TexPos;
        private float m_fTick;
        /// <summary>
        /// Shake state: m_iShakeTick counts frames up to m_fShakeTime, and m_fShakePower is the
        /// starting offset; the initial 15 and 20 are replaced by every setShake.
        /// </summary>
        private bool m_bShakePlaying = false;
        private int m_iShakeTick = 0;
        private Vector2 m_v2Shake = new Vector2();
        private float m_fShakeTime = 15;
        private float m_fShakePower = 20;

        void Awake()
        {
            m_v3CameraPos = m_3DCamera.transform.localPosition;
            m_v2TexPos = Vector2.zero;
        }

        void Start()
        {
            // The monk loop also indexes m_aryAniPig, so the pig array must be at least as long as
            // the monk array; m_aryAniWuKong needs four entries and m_objWuKongBonusEffect two.
            for (int i = 0; i < m_aryAniBull.Length; i++)
                m_aryAniBull[i].m_funAniEvent += onCallBackEvent;
            for (int i = 0; i < m_aryAniMonk.Length; i++)
            {
                m_aryAniMonk[i].m_funAniEvent += onCallBackEvent;
                m_aryAniPig[i].m_funAniEvent += onCallBackEvent;
            }
            m_aniZang.m_funAniEvent += onCallBackEvent;
            m_aryAniWuKong[3].GetComponent<CAniEventListener>().m_funAniEvent += onCallBackEvent;
            m_aryAniWuKong[2].GetComponent<CAniEventListener>().m_funAniEvent += onCallBackEvent;
            m_aryAniWuKong[1].GetComponent<CAniEventListener>().m_funAniEvent += onCallBackEvent;
            m_aryAniWuKong[0].GetComponent<CAniEventListener>().m_funAniEvent += onCallBackEvent;
            m_wuKongBonus.m_funAniEvent += onCallBackEvent;
            m_objWuKongBonusEffect[0].GetComponent<CAniEventListener>().m_funAniEvent += onCallBackEvent;
            m_objWuKongBonusEffect[1].GetComponent<CAniEventListener>().m_funAniEvent += onCallBackEvent;

            m_3DCamera.gameObject.SetActive(false);
            m_3DTexture.SetActive(false);
        }

        public void tick()
        {
            updateTxtEffect();
            updateShake();
        }

        public void setIdle()
        {
            // Only one of the two kinds of character is closed; closeWuKong also stops the fire
            // effect and the loop on channel 2.
            if (m_iWuKongIndex != -1)
                closeWuKong();
            else if (m_playingUnit != null)
                m_playingUnit.close();

            // Runs after closeWuKong, which turns the texture back on for index 3, so that camera
            // and texture both end up hidden until the next setFight.
            setCameraOrthographic(false);
        }

        public void setFight(int index)
        {
            // Must come first so that the render texture is already active when setWuKong(3) swaps
            // it for m_3DTextureTop; in the other order both textures would stay visible.
            setCameraOrthographic(true);

            // Indexes 1 to 4 map in reverse onto WuKong animators 3 to 0, 5 to 7 onto pigs 2 to 0,
            // 8 onto zang, 9 to 11 onto monks 2 to 0, and 12 and 13 onto bulls 0 and 1. Any other
            // index only turns the camera on, with no character or caption.
            switch (index)
            {
                case 1:
                    setWuKong(3);
                    m_aryAniWuKong[3].Play("wukong@Attack04");
                    setFightTxt("text_06");
                    break;
                case 2:
                    setWuKong(2);
                    m_aryAniWuKong[2].Play("wukong@Attack03");
                    setFightTxt("text_05");
                    break;
                case 3:
                    setWuKong(1); 
                    m_aryAniWuKong[1].Play("wukong@Attack02");
                    setFightTxt("text_04");
                    break;
                case 4:
                    setWuKong(0);
                    m_aryAniWuKong[0].Play("wukong@Attack01");
                    setFightTxt("text_03");
                    break;
                case 5:
                    m_playingUnit = m_aryAniPig[2];
                    m_playingUnit.play();
                    setFightTxt("text_09");
                    break;
                case 6:
                    m_playingUnit = m_aryAniPig[1];
                    m_playingUnit.play();
                    setFightTxt("text_08");
                    break;
                case 7:
                    m_playingUnit = m_aryAniPig[0];
                    m_playingUnit.play();
                    setFightTxt("text_07");
                    break;
                case 8:
                    m_v2TexPos.x = 250;
                    m_3DTexture.transform.localPosition = m_v2TexPos;
                    m_playingUnit = m_aniZang;
                    m_playingUnit.play();
                    CSoundPlayer._instance.PlayOnce(18);
                    setFightTxt("text_10");
                    break;
                case 9:
                    m_playingUnit = m_aryAniMonk[2];
                    m_playingUnit.play();
                    setFightTxt("text_13");
                    break;
                case 10:
                    m_playingUnit = m_aryAniMonk[1];
                    m_playingUnit.play();
                    setFightTxt("text_12");
                    break;
                case 11:
                    m_playingUnit = m_aryAniMonk[0];
                    m_playingUnit.play();
                    setFightTxt("text_11");
                    break;
                case 12:
                    m_playingUnit = m_aryAniBull[0];
                    m_playingUnit.play();
                    setFightTxt("text_01");
                    break;
                case 13:
                    m_playingUnit = m_aryAniBull[1];
                    m_playingUnit.play();
                    setFightTxt("text_02");
                    break;
            }
        }

        /// <summary>
        /// fTime is the length in tick calls and fPower the starting offset; calling again while a
        /// shake runs restarts it at full power.
        /// </summary>
        public void setShake(float fTime, float fPower)
        {
            m_fShakeTime = fTime;
            m_fShakePower = fPower;
            m_iShakeTick = 0;
            m_bShakePlaying = true;
        }

        /// <summary>
        /// True activates the camera and texture, sets orthographic off and places the camera at z
        /// 1000, using the x and y cached in Awake. False deactivates both and undoes the case 8
        /// offset, doing so only when that offset was applied.
        /// </summary>
        public void setCameraOrthographic(bool b)
        {
            m_3DCamera.gameObject.SetActive(b);
            m_3DTexture.gameObject.SetActive(b);

            if (b)
            {
                m_3DCamera.orthographic = false;
                m_v3CameraPos.z = 1000;
                m_3DCamera.transform.localPosition = m_v3CameraPos;
            }
            else if (m_v2TexPos.x != 0)
            {
                m_v2TexPos.x = 0;
                m_3DTexture.transform.localPosition = m_v2TexPos;
            }
        }

        /// <summary>
        /// Brings the animator forward to z 1010 for index 3 or 1012 otherwise, keeping its x and
        /// y, and for index 3 shows m_3DTextureTop in place of m_3DTexture. The position is kept in
        /// m_v3WuKongPos so that closeWuKong can park the same animator.
        /// </summary>
        private void setWuKong(int index)
        {
            m_iWuKongIndex = index;
            m_v3WuKongPos = m_aryAniWuKong[index].transform.localPosition;
            if (index == 3)
            {
                m_v3WuKongPos.z = 1010;
                m_3DTexture.SetActive(false);
                m_3DTextureTop.SetActive(true);
            }
            else
                m_v3WuKongPos.z = 1012;
            m_aryAniWuKong[index].transform.localPosition = m_v3WuKongPos;
            m_aryAniWuKong[index].gameObject.SetActive(true);
        }

        /// <summary>
        /// Reverses setWuKong: it parks the animator at z -100 with the same x and y and undoes the
        /// index 3 texture swap. It also hides the fire effect and stops the channel 2 loop, both
        /// started by the wukong_attack04 event. It needs m_iWuKongIndex to be set, which setIdle
        /// checks.
        /// </summary>
        private void closeWuKong()
        {

            m_v3WuKongPos.z = -100;
            m_aryAniWuKong[m_iWuKongIndex].transform.localPosition = m_v3WuKongPos;
            m_aryAniWuKong[m_iWuKongIndex].gameObject.SetActive(false);
            if (m_iWuKongIndex == 3)
            {
                m_3DTexture.SetActive(true);
                m_3DTextureTop.SetActive(false);
            }
            m_iWuKongIndex = -1;
            if (m_EffectFire.activeSelf)
                m_EffectFire.SetActive(false);
            CSoundPlayer._instance.StopLoop(2);
        }

        /// <summary>
        /// Both sprites get the same image and restart at alpha 0 and scale 2; updateTxtEffect then
        /// fades them in, with the second one five frames behind.
        /// </summary>
        private void setFightTxt(string str)
        {
            m_iTickTime = 0;
            m_spFightTxt.alpha = 0;
            m_spFightTxt.spriteName = str;
            m_v3txtScale = new Vector3(2, 2, 1);
            m_spFightTxt.transform.localScale = m_v3txtScale;

            m_spFightTxt02.alpha = 0;
            m_spFightTxt02.spriteName = str;
            m_v3txtScale02 = new Vector3(2, 2, 1);
            m_spFightTxt02.transform.localScale = m_v3txtScale02;

            m_bTxtPlaying = true;
        }

        /// <summary>
        /// At m_iTickTime 7 the first sprite has alpha 0.7 and scale 1.3, and the second has (7 -
        /// 5) / 10 = 0.2 and scale 1.8. The first settles at alpha 1 and scale 1 at tick 10, the
        /// second at tick 15, where playing stops.
        /// </summary>
        private void updateTxtEffect()
        {
            if (!m_bTxtPlaying)
                return;

            if (m_iTickTime <= 10)
            {
                m_fTick = m_iTickTime / 10.0f;
                m_spFightTxt.alpha = m_fTick;
                m_v3txtScale.x = 2 - m_fTick;
                m_v3txtScale.y = m_v3txtScale.x;
                m_spFightTxt.transform.localScale = m_v3txtScale;
            }
            if (m_iTickTime >= 5)
            {
                m_fTick = (m_iTickTime - 5) / 10.0f;
                m_spFightTxt02.alpha = m_fTick;
                m_v3txtScale02.x = 2 - m_fTick;
                m_v3txtScale02.y = m_v3txtScale02.x;
                m_spFightTxt02.transform.localScale = m_v3txtScale02;
            }
            if (m_iTickTime >= 15)
                m_bTxtPlaying = false;
            else
                m_iTickTime++;
        }

        /// <summary>
        /// The range shrinks linearly to zero. With setShake(15, 20), tick 0 allows up to 20, tick
        /// 5 gives (1 - 5 / 15) * 20 ≈ 13.3 and tick 15 gives 0. Since the panel is written as a
        /// Vector2, a whole-number shake time leaves it at local (0, 0, 0).
        /// </summary>
        private void updateShake()
        {
            if (!m_bShakePlaying)
                return;

            float fPower = (1 - (float)m_iShakeTick / m_fShakeTime) * m_fShakePower;
            m_v2Shake.x = Random.Range(-fPower, fPower);
            m_v2Shake.y = Random.Range(-fPower, fPower);
            m_tmBgPanel.localPosition = m_v2Shake;

            m_iShakeTick++;
            if (m_iShakeTick > m_fShakeTime)
                m_bShakePlaying = false;
        }

        /// <summary>
        /// Maps animation event names to effects. Attack names start a shake of the given length
        /// and power, play_ names play a one-shot CSoundPlayer clip index, and BonusEffect names
        /// hide the matching effect; unlisted names do nothing. wukong_attack04 also starts the
        /// fire effect and a loop on channel 2, which only closeWuKong turns off.
        /// </summary>
        private void onCallBackEvent(string str)
        {
            switch (str)
            {
                case "bull_attack01_1":
                    setShake(10, 10);
                    break;
                case "bull_attack01_2":
                    setShake(15, 40);
                    break;
                case "bull_attack02":
                    setShake(15, 40);
                    break;
                case "monk_attack02":
                    setShake(15, 20);
                    break;
                case "monk_attack03":
                    setShake(15, 20);
                    break;
                case "zang@Attack01":
                    setShake(15, 20);
                    break;
                case "pig_attack01_1":
                    setShake(10, 10);
                    break;
                case "pig_attack01_2":
                    setShake(15, 20);
                    break;
                case "pig_attack03":
                    setShake(15, 30);
                    break;
                case "wukong_attack04":
                    CSoundPlayer._instance.PlayLoop(10, 2);
                    m_EffectFire.SetActive(true);
                    setShake(15, 30);
                    break;
                case "wukong_attack03":
                    setShake(15, 30);
                    break;

                case "play_mkChDown1":
                    CSoundPlayer._instance.PlayOnce(12);
                    break;
                case "play_mkChDown2":
                    CSoundPlayer._instance.PlayOnce(13);
                    break;
                case "play_mkChRoll":
                    CSoundPlayer._instance.PlayOnce(14);
                    break;
                case "play_mkChRun":
                    CSoundPlayer._instance.PlayOnce(15);
                    break;
                case "play_mkCloud":
                    CSoundPlayer._instance.PlayOnce(16);
                    break;
                case "play_mkWpCross":
                    CSoundPlayer._instance.PlayOnce(17);
                    break;
                case "play_mkWpHit":
                    CSoundPlayer._instance.PlayOnce(18);
                    break;
                case "play_mkWpHit2":
                    CSoundPlayer._instance.PlayOnce(19);
                    break;
                case "play_mkWpKnock1":
                    CSoundPlayer._instance.PlayOnce(20);
                    break;
                case "play_mkWpKnock2":
                    CSoundPlayer._instance.PlayOnce(21);
                    break;
                case "play_mkWpSlash":
                    CSoundPlayer._instance.PlayOnce(22);
                    break;
                case "play_mkWpSpin1":
                    CSoundPlayer._instance.PlayOnce(23);
                    break;
                case "play_mkWpSpin2":
                    CSoundPlayer._instance.PlayOnce(24);
                    break;
                case "play_mkWpSpin3":
                    CSoundPlayer._instance.PlayOnce(25);
                    break;
                case "play_mkWpHit3":
                    CSoundPlayer._instance.PlayOnce(26);
                    break;
                case "play_mkWpHit4":
                    CSoundPlayer._instance.PlayOnce(27);
                    break;
                case "play_mkWpCharge":
                    CSoundPlayer._instance.PlayOnce(28);
                    break;
                case "play_bgWin":
                    CSoundPlayer._instance.PlayOnce(7);
                    break;
                case "BonusEffect01":
                    m_objWuKongBonusEffect[0].SetActive(false);
                    break;
                case "BonusEffect02":
                    m_objWuKongBonusEffect[1].SetActive(false);
                    break;
            }
        }
    }
}
