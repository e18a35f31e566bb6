/*
 * Sets one god's speech-bubble sprite and voice for greeting, win, lose and draw lines, and fires
 * the bubble's in and out triggers. init must run first; its type picks the row in the per-god
 * tables (0 Shou, 1 Fu, 2 Lu, matching CDiceGameShow's slots). Every line index is 0 to 3 and
 * selects both a sprite code and a voice number from parallel arrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    public class CGodTalkWord : MonoBehaviour
    {
        private Animator m_Animator;
        private UISprite myMessage;

        private int m_iGodType = -1;
        private string strTalk = string.Empty;
        /// <summary>
        /// Sprite suffix codes; the shown sprite is named dice_game_chat_ followed by the code.
        /// </summary>
        private string[] FuTalk = { "02", "05", "08", "11" };
        private string[] LuTalk = { "06", "03", "09", "12" };
        private string[] ShouTalk = { "01", "04", "07", "10" };
        private string[] WinTalk = { "13", "14", "15", "16" };
        private string[] LoseTalk = { "17", "18", "19", "20" };
        private string[] DrawTalk = { "21", "22", "23", "24" };

        /// <summary>
        /// Voice ids passed to CSoundMgr.PlayVoice, parallel to the sprite tables by line index.
        /// </summary>
        private int[] FuVoiceTalk = { 10, 11, 12, 13 };
        private int[] FuVoiceWinTalk = { 14, 15, 16, 17 };
        private int[] FuVoiceLoseTalk = { 18, 19, 20, 21 };
        private int[] FuVoiceDrawTalk = { 22, 23, 24, 25 };

        private int[] LuVoiceTalk = { 27, 26, 28, 29 };
        private int[] LuVoiceWinTalk = { 30, 31, 32, 33 };
        private int[] LuVoiceLoseTalk = { 34, 35, 36, 37 };
        private int[] LuVoiceDrawTalk = { 38, 39, 40, 41 };

        private int[] ShouVoiceTalk = { 42, 43, 44, 45 };
        private int[] ShouVoiceWinTalk = { 46, 47, 48, 49 };
        private int[] ShouVoiceLoseTalk = { 50, 51, 52, 53 };
        private int[] ShouVoiceDrawTalk = { 54, 55, 56, 57 };

        List<string[]> GodTalk;
        List<int[]> GodVoiceTalk;
        List<int[]> GodVoiceWinTalk;
        List<int[]> GodVoiceLoseTalk;
        List<int[]> GodVoiceDrawTalk;
        /// <summary>
        /// init神情動畫
        /// </summary>
        /// <param name="type"></param>
        public void init(int type)
        {
            m_Animator = gameObject.GetComponent<Animator>();
            GodTalk = new List<string[]>() { ShouTalk, FuTalk, LuTalk };
            GodVoiceTalk = new List<int[]>() { ShouVoiceTalk, FuVoiceTalk, LuVoiceTalk };
            GodVoiceWinTalk = new List<int[]>() { ShouVoiceWinTalk, FuVoiceWinTalk, LuVoiceWinTalk };
            GodVoiceLoseTalk = new List<int[]>() { ShouVoiceLoseTalk, FuVoiceLoseTalk, LuVoiceLoseTalk };
            GodVoiceDrawTalk = new List<int[]>() { ShouVoiceDrawTalk, FuVoiceDrawTalk, LuVoiceDrawTalk };
            // The Message sprite is looked up relative to this object's own transform.
            myMessage = gameObject.transform.Find("Bounsgame_tra/Message").GetComponent<UISprite>();
            m_iGodType = type;
        }

        /// <summary>
        /// 設定神情
        /// </summary>
        /// <param name="index"></param>
        public void setTypeTalk(int index, bool b)
        {
            strTalk = GodTalk[m_iGodType][index];
            myMessage.spriteName = "dice_game_chat_" + strTalk;
            // b true shows the line silently; openGodTalk uses this so that only one god speaks.
            if (!b)
                CSoundMgr.GetInstance.PlayVoice(GodVoiceTalk[m_iGodType][index]);
        }

        public void setWinOrLose(bool b, int index, bool bLose = false)
        {
            // Win lines use one table shared by all gods. Lose lines do too, except that slot 0
            // with index 3 uses 25 and slot 2 with index 0 uses 26.
            if (b)
                strTalk = WinTalk[index];
            else
            {
                if (m_iGodType == 0 && index == 3)
                    strTalk = "25";
                else if (m_iGodType == 2 && index == 0)
                    strTalk = "26";
                else
                    strTalk = LoseTalk[index];
            }

            myMessage.spriteName = "dice_game_chat_" + strTalk;
            // Voices are chosen separately: b plays the win voice and bLose the lose voice, so a
            // lose line with bLose false stays silent.
            if (b)
                CSoundMgr.GetInstance.PlayVoice(GodVoiceWinTalk[m_iGodType][index]);
            if (bLose)
                CSoundMgr.GetInstance.PlayVoice(GodVoiceLoseTalk[m_iGodType][index]);
        }

        public void setDraw(int index)
        {
            strTalk = DrawTalk[index];
            myMessage.spriteName = "dice_game_chat_" + strTalk;
            CSoundMgr.GetInstance.PlayVoice(GodVoiceDrawTalk[m_iGodType][index]);
        }

        public void InMessageAni()
        {
            m_Animator.SetTrigger("Bonusgame_tra_in");
        }

        public void CloseMessageAni()
        {
            m_Animator.SetTrigger("Bonusgame_tra_out");
        }
    }
}
