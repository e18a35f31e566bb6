/*
 * Shows another player's seat. init builds a scaled-down bingo plate, name background, rank icon,
 * photo slot, name and money labels and a coin effect under this object, then clears them. Byte
 * data first fills the plate and then, if bytes remain, the player's avatar type, rank and name. A
 * click opens the lobby's player info only while a name is shown, and reset or playerLeaveOnly
 * clear the seat again.
 */
using UnityEngine;
using Game11;

namespace Game11
{
    public class OtherPlayer : DrawBase
    {
        public DrawBase rank;

        public UILabel mainName;
        public UILabel m_money;

        public OtherStandardDisplayMachina standardDisplayer;

        public CFollowCoinsEffect m_CoinsPlayer;

        public int standardSeat;
        /// <summary>
        /// id is the seat number and fixes this object's position. Child depths are offsets from
        /// this object's depth, while both labels use a fixed depth of 10.
        /// </summary>
        public void init(int id, Game game)
        {
            standardSeat = id;
            initPos();
            standardDisplayer = Game.m_Res.createDraw<OtherStandardDisplayMachina>("BingoPlate" + standardSeat, null, string.Empty, -8.0f, -7.0f, gameObject, depth + 2);
            standardDisplayer.init(game, true);
            standardDisplayer.transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
            DrawBase nameBG = Game.m_Res.createDraw<DrawBase>("NameBG", Game.m_Res.m_atlas_01, "info_other", 0.0f, 0.0f, gameObject, depth + 1);
            rank = Game.m_Res.createDraw<DrawBase>("Rank", Game.m_Res.m_atlas_01, "rank_1", 50.0f, 2.0f, gameObject, depth + 3);
            rank.transform.localScale = new Vector3(0.6f, 0.6f);
            UITexture playerPhoto = Game.m_Res.createWidget<UITexture>("playerPhoto", 40.0f, -42.0f, gameObject, depth + 2);
            playerPhoto.width = 50;
            playerPhoto.height = 50;

            // The collider spans 136 by 104 centered at (68, -50), covering the area right of and
            // below this object's origin.
            BoxCollider c = gameObject.AddComponent<BoxCollider>();
            c.size = new Vector3(136, 104, 1);
            c.center = new Vector3(68, -50);
            // The handler reads mainName only when clicked, so it can be attached before the label
            // is created.
            UIEventListener.Get(gameObject).onClick = (GameObject go) =>
            {
                if (!isGetPlayerInfo())
                {
                    return;
                }
                XMain.instance.lobby.OpenPlayerInfo(mainName.text, 0, Public.TriggerSource.Unknow);
            };

            mainName = Game.m_Res.createWidget<UILabel>("player_name", 66.0f, -14.0f, gameObject, 10);
            mainName.width = 140;
            mainName.height = 70;
            mainName.trueTypeFont = Game.m_Res.font;
            mainName.fontSize = 18;
            mainName.fontStyle = FontStyle.Normal;
            mainName.alignment = NGUIText.Alignment.Center;
            mainName.overflowMethod = UILabel.Overflow.ClampContent;
            mainName.keepCrispWhenShrunk = UILabel.Crispness.Never;
            mainName.text = string.Empty;

            m_money = Game.m_Res.createWidget<UILabel>("money", 66.0f, -32.0f, gameObject, 10);
            m_money.width = 140;
            m_money.height = 70;
            m_money.trueTypeFont = Game.m_Res.font;
            m_money.fontSize = 18;
            m_money.fontStyle = FontStyle.Normal;
            m_money.color = Color.yellow;
            m_money.alignment = NGUIText.Alignment.Center;
            m_money.overflowMethod = UILabel.Overflow.ClampContent;
            m_money.keepCrispWhenShrunk = UILabel.Crispness.Never;
            m_money.text = string.Empty;

            m_CoinsPlayer = gameObject.AddComponent<CFollowCoinsEffect>();
            m_CoinsPlayer.init(game);
            m_CoinsPlayer.m_pDisplayerMoney = m_money;
            // Must come after rank, m_money and m_CoinsPlayer are created, since it uses all
            // three.
            closeOtherPlayerInfo();
        }

        public void tick()
        {
            standardDisplayer.tick();
        }
        /// <summary>
        /// The plate reads its part of the buffer first; person data follows only if bytes are
        /// left.
        /// </summary>
        public void setInitialByBytes(ByteArray bt)
        {
            standardDisplayer.setInitialByBytes(bt);

            if (bt.available > 0)
                setPerson(bt);
        }
        public void setPerson(ByteArray bt)
        {
            // Avatar type byte: 0 and 1 take the normal layout, 2 goes to setFacebookAvatar and
            // any other value to setOtherAvatar.
            uint type = bt.readUnsignedByte();

            if (type == 1 || type == 0)
            {
                setNormalAvatar(type, bt);
            }
            else if (type == 2)
            {
                setFacebookAvatar(bt);
            }
            else
            {
                setOtherAvatar(type, bt);
            }
        }

        /// <summary>
        /// Writes each element followed by a comma: two elements 1 and 2 give "1,2,".
        /// </summary>
        public string readByteArrayData(ByteArray data)
        {
            string strRet = string.Empty;
            for (int i = 0; i < data.Count; i++)
            {
                strRet += data[i].ToString() + ",";
            }

            return strRet;
        }
        /// <summary>
        /// Offline mode always shows "rank_1" and a level of 0 or less shows "rank_n". Otherwise
        /// the lobby maps the level to a rank icon number.
        /// </summary>
        private void setLevel(int iLv)
        {
            rank.visible = true;
            if (Game.instance.getOfflineMode == true)
            {
                rank.spriteName = "rank_1";
            }
            else if (iLv <= 0)
            {
                rank.spriteName = "rank_n";
            }
            else
            {
                rank.spriteName = "rank_" + XMain.instance.lobby.GetRankLv(iLv);
            }
        }

        /// <summary>
        /// Layout: a 3-byte rank level, 9 skipped bytes, then the name string. The type byte is
        /// passed on as setPlayerPhoto's second argument.
        /// </summary>
        private void setNormalAvatar(uint type, ByteArray data)
        {
            uint rankLevel = data.readUInt(3);
            setLevel((int)rankLevel);
            data.position += 9;
            mainName.text = data.readString();
            int iSix = (int)type;
            setPlayerPhoto(mainName.text, iSix);
        }

        private void closeAllPhoto()
        {
        }

        /// <summary>
        /// Clearing mainName also makes isGetPlayerInfo return false, which stops the click from
        /// opening player info.
        /// </summary>
        private void closeOtherPlayerInfo()
        {
            closeAllPhoto();
            rank.visible = false;
            m_CoinsPlayer.reset();
            m_money.text = string.Empty;
            mainName.text = string.Empty;
        }

        /// <summary>
        /// Layout: a bool, a 3-byte rank level, then one string with two tab-separated parts. The
        /// text after the first '-' of part one is the load ID and part two is the name, so
        /// "abc-42\tPlayer" gives "42" and "Player". A string with no tab, or no '-' in part one,
        /// throws IndexOutOfRangeException.
        /// </summary>
        private void setFacebookAvatar(ByteArray data)
        {
            bool bFlag = data.readBool();
            uint rankLevel = data.readUInt(3);
            setLevel((int)rankLevel);

            string loadurl = null;
            string nickname = data.readString();
            string[] arrayString = nickname.Split('\t');//name 0 的字串表示facebook id

            loadurl = arrayString[0].Split('-')[1];
            mainName.text = arrayString[1];
            if (loadurl == null) { return; }
            setFBPlayerPhoto(mainName.text, loadurl);
        }
        /// <summary>
        /// Same layout and split as setFacebookAvatar, but setPlayerPhoto receives the type byte
        /// instead of the ID.
        /// </summary>
        private void setOtherAvatar(uint type, ByteArray data)
        {
            bool bFlag = data.readBool();
            uint rankLevel = data.readUInt(3);
            setLevel((int)rankLevel);

            string loadurl = null;
            string nickname = data.readString();
            string[] arrayString = nickname.Split('\t');

            loadurl = arrayString[0].Split('-')[1];
            mainName.text = arrayString[1];
            if (loadurl == null) { return; }
            int iSix = (int)type;
            setPlayerPhoto(mainName.text, iSix);
        }

        private void setPlayerPhoto(string sNickName, int iSix)
        {
            if(Game.instance.getOfflineMode == true)
                return;
        }

        private void setFBPlayerPhoto(string sNickName, string sFBID)
        {
        }

        /// <summary>
        /// reset and playerLeaveOnly differ only in the flag passed to the plate's reset.
        /// </summary>
        public void reset()
        {
            standardDisplayer.reset(false);
            closeOtherPlayerInfo();


        }

        public void playerLeaveOnly()
        {
            standardDisplayer.reset(true);
            closeOtherPlayerInfo();
        }

        /// <summary>
        /// Seats 1 to 7 sit 140 units apart at y -118, with x = -523 + 140 * (seat - 1), so seat 4
        /// gives -103. Any other seat number keeps the current position.
        /// </summary>
        void initPos()
        {
            switch (standardSeat)
            {
                case 1:
                    x = -523f;
                    y = -118f;
                    break;
                case 2:
                    x = -383f;
                    y = -118f;
                    break;
                case 3:
                    x = -243f;
                    y = -118f;
                    break;
                case 4:
                    x = -103f;
                    y = -118f;
                    break;
                case 5:
                    x = 37f;
                    y = -118f;
                    break;
                case 6:
                    x = 177f;
                    y = -118f;
                    break;
                case 7:
                    x = 317f;
                    y = -118f;
                    break;
            }
        }

        bool isGetPlayerInfo()
        {
            if (string.IsNullOrEmpty(mainName.text))
            {
                return false;
            }
            return true;
        }

        public void OnTooltip(bool act)
        {
            if (!isGetPlayerInfo())
            {
                return;
            }
        }


    }
}
