/*
 * Shows one message panel at a time, chosen by an index, with optional icon groups that display a
 * value through the sprite name. SetTextSprite resets the panel position, plays a sound, and sets
 * the text sprite and icon group for that index. When isActive is set, it also starts a fade-in
 * through the ObjAlphaManager on the same object. MsgAlphaFadeOutAni starts the fade-out and hands
 * it MsgInActive, which hides the icon group of the last index shown. Init must run first to cache
 * the widget, the fade manager and the start position.
 */
using UnityEngine;

namespace Game39
{
    public class MaryGameMsg : MonoBehaviour
    {
        public UISprite text;
        UIWidget msgWidget;
        public UIWidget icon0;
        public UISprite icon1FGValue;
        public UISprite icon3EnergyValue;
        public UISprite icon7EnergyValue;
        public UISprite icon8FGValue;
        public UISprite icon12EnergyValue;
        /// <summary>
        /// Fade controller on this object; the two GetMsg methods report its state.
        /// </summary>
        ObjAlphaManager msgAlphaAni;
        /// <summary>
        /// Index of the last message set, used by MsgInActive to pick the icon group to hide.
        /// </summary>
        int msgIndex;

        string spriteNameFront = "text";
        Vector3 startPos = new Vector3(0, 0, 0);

        public void Init()
        {
            msgWidget = gameObject.GetComponent<UIWidget>();
            msgWidget.alpha = 0.0f;
            msgAlphaAni = gameObject.GetComponent<ObjAlphaManager>();
            // Saved so each new message starts from the editor position, undoing the offset
            // message 9 applies.
            startPos = gameObject.transform.localPosition;
        }

        /// <summary>
        /// The group toggled here is two levels above the value sprite, as for icon 8; icons 3, 7
        /// and 12 toggle the direct parent. The value is shown by naming the sprite after the
        /// number, so 5 becomes sprite "5".
        /// </summary>
        public void SetIcon1FGValue(bool isShow, int addFGValue = 0)
        {
            icon1FGValue.transform.parent.parent.gameObject.SetActive(isShow);

            if (isShow)
            {
                icon1FGValue.spriteName = addFGValue.ToString();
            }
        }

        //3
        public void SetIcon3EnergyValue(bool isShow, int addEnergyValue = 0)
        {
            icon3EnergyValue.transform.parent.gameObject.SetActive(isShow);

            if (isShow)
            {
                icon3EnergyValue.spriteName = addEnergyValue.ToString();
            }
        }

        //7
        public void SetIcon7EnergyValue(bool isShow, int cutEnergyValue = 0)
        {
            icon7EnergyValue.transform.parent.gameObject.SetActive(isShow);

            if (isShow)
            {
                icon7EnergyValue.spriteName = cutEnergyValue.ToString();
            }
        }
        //8
        public void SetIcon8FGValue(bool isShow, int addFGValue = 0)
        {
            icon8FGValue.transform.parent.parent.gameObject.SetActive(isShow);

            if (isShow)
            {
                icon8FGValue.spriteName = addFGValue.ToString();
            }
        }
        public void SetIcon12EnergyValue(bool isShow, int addEnergyValue = 0)
        {
            icon12EnergyValue.transform.parent.gameObject.SetActive(isShow);

            if (isShow)
            {
                icon12EnergyValue.spriteName = addEnergyValue.ToString();
            }
        }
        public void SetTextSprite(int index, bool isActive, int mode = -1, int value = -1)
        {
            msgIndex = index;
            msgWidget.transform.localPosition = startPos;

            // The sound plays on every call, including calls with isActive false.
            SoundManager.GetInstance.PlayOnce(43);

            // Sprite names are "text" plus the index. For 1, 8, 9, 12 and 13, "_" and the mode are
            // appended; mode defaults to -1, giving names such as "text1_-1". Indexes without a
            // case only get the position reset, the sound and the fade.
            switch (index)
            {
                case 0:
                    if (isActive)
                    {
                        text.spriteName = spriteNameFront + index.ToString();
                    }
                    icon0.gameObject.SetActive(isActive);
                    break;
                case 1:
                    if (isActive)
                    {
                        text.spriteName = spriteNameFront + index.ToString() + "_" + mode.ToString();
                        // The value icon appears only for mode 1; other modes leave the group as
                        // it was.
                        if (mode == 1)
                        {
                            SetIcon1FGValue(true, value);
                        }
                    }
                    else
                    {
                        SetIcon1FGValue(false);
                    }
                    break;
                case 3:     //增加能量條
                    if (isActive)
                    {
                        text.spriteName = spriteNameFront + index.ToString();
                        SetIcon3EnergyValue(true, value);
                    }
                    else
                    {
                        SetIcon3EnergyValue(false);
                    }
                    break;
                case 7:
                    if (isActive)
                    {
                        text.spriteName = spriteNameFront + index.ToString();
                        SetIcon7EnergyValue(true, value);
                    }
                    else
                    {
                        SetIcon7EnergyValue(false);
                    }
                    break;
                case 8:
                    if (isActive)
                    {
                        text.spriteName = spriteNameFront + index.ToString() + "_" + mode.ToString();
                        if (mode == 1)
                        {
                            SetIcon8FGValue(true, value);
                        }
                    }
                    else
                    {
                        SetIcon8FGValue(false);
                    }
                    break;
                // Message 9 sets its sprite whatever isActive is. Mode 1 moves the panel to (120,
                // 15, 0) instead of showing an icon.
                case 9:
                    text.spriteName = spriteNameFront + index.ToString() + "_" + mode.ToString();
                    if (mode == 1)
                    {
                        msgWidget.transform.localPosition = new Vector3(120, 15, 0);
                    }

                    break;
                case 12:
                    if (isActive)
                    {
                        text.spriteName = spriteNameFront + index.ToString() + "_" + mode.ToString();
                        if (mode == 1)
                        {
                            SetIcon12EnergyValue(true, value);
                        }
                    }
                    else
                    {
                        SetIcon12EnergyValue(false);
                    }
                    break;
                // isActive here only decides whether the fade-in below runs.
                case 13:
                    if (isActive)
                    {
                        text.spriteName = spriteNameFront + index.ToString() + "_" + mode.ToString();
                    }
                    else
                    {
                        text.spriteName = spriteNameFront + index.ToString() + "_" + mode.ToString();
                    }

                    break;
            }

            // Deactivating does not fade out; MsgAlphaFadeOutAni does that separately.
            if (isActive)
            {
                msgAlphaAni.FadeInPlay();
            }
        }

        public void MsgAlphaFadeOutAni()
        {
            msgAlphaAni.FadeOutPlay(MsgInActive);
        }

        /// <summary>
        /// Runs after the fade-out and hides the same groups the SetIcon methods toggle. Indexes 9
        /// and 13 have no group.
        /// </summary>
        public void MsgInActive()
        {
            switch (msgIndex)
            {
                case 0:
                    icon0.gameObject.SetActive(false);
                    break;
                case 1:
                    icon1FGValue.transform.parent.parent.gameObject.SetActive(false);
                    break;
                case 3:
                    icon3EnergyValue.transform.parent.gameObject.SetActive(false);
                    break;
                case 7:
                    icon7EnergyValue.transform.parent.gameObject.SetActive(false);
                    break;
                case 8:
                    icon8FGValue.transform.parent.parent.gameObject.SetActive(false);
                    break;
                case 12:
                    icon12EnergyValue.transform.parent.gameObject.SetActive(false);
                    break;
            }
        }

        public bool GetMsgFadeInIsPlay()
        {
            return msgAlphaAni.GetFadeInIsPlay();
        }

        public bool GetMsgFadeOutIsPlay()
        {
            return msgAlphaAni.GetFadeOutIsPlay();
        }
    }
}
