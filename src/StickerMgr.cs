/*
 * Loads two tab-separated tables, one of sticker categories and one of sticker icons, and then
 * lays out chat text that holds marker characters, placing sticker, emoticon, custom-image and
 * custom-sound objects beside an NGUI label. init must run first. It fills the icon table and the
 * marker-prefixed name lists that the IsStickerStr and IsEmoticonStr checks, GetStickerAniSize and
 * both layout passes read. WrapText splits text into lines and sets BasePosX. UpdateText and its
 * custom-sticker and custom-sound helpers then use BasePosX as the starting x. Unless
 * alwaysRecreate is set, placed objects are kept in a pool keyed by sticker name. An object counts
 * as free for reuse when it is inactive or its name is empty, and the Reset, Clear and Remove
 * methods hide, free or destroy pooled objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One shared instance holds the parsed tables, the marker strings, the layout state and the object
/// pool, so every caller reads and changes the same data through Instance.
/// </summary>
[Obsolete("Deprecated")]
public class StickerMgr
{
    /// <summary>
    /// One pool entry: every object created for one sticker name, whether free or currently placed.
    /// </summary>
    public class StickerInfo
    {
        public string m_StickerName;

        public System.Collections.Generic.List<GameObject> m_SpriteAnis;
    }
    /// <summary>
    /// Backing field for Instance; Dispose sets it to null so that the next access builds a fresh,
    /// empty manager.
    /// </summary>
    private static StickerMgr m_Sticker = null;

    public static int PhotoPfxVal;
    public static int StickerPrefixVal;

    public static int SpeechFramePfxVal;

    public static int StickerEmptyPfxVal;

    /// <summary>
    /// One-character marker built in the constructor. When text contains it, WrapText measures the
    /// speaker line into BasePosX, and it prefixes wrapped lines whenever BasePosX is positive.
    /// </summary>
    public string m_PhotoPrefixStr = string.Empty;

    public GameObject m_FrameSpritePfb;	//气泡框的sprite，用于测试大小
    public UIStickerCategory m_UIStickerCategory;
    public UIStickerGroupIcons m_UIStickerGroupIcons;

    /// <summary>
    /// One-character marker placed before every icon name in m_StickersStr and m_EmotcionsStr.
    /// WrapText and UpdateText switch on the same code 27 that the constructor uses, so the two
    /// must stay in step.
    /// </summary>
    public string m_StickerPrefixStr = string.Empty;

    public string m_SpeechFramePfxStr = string.Empty;

    /// <summary>
    /// Content of the filler lines that WrapText adds so that a sticker taller than one text line
    /// gets room below it.
    /// </summary>
    public string m_StickerLineEmptyStr = string.Empty;

    /// <summary>
    /// Maps each group name to the icon names of that group, in file order; built by init and
    /// returned live by GetGroupIconsName.
    /// </summary>
    private Dictionary<string, List<string>> m_GroupIconsName = new Dictionary<string, List<string>>();

    private Vector3 m_CurPos = Vector3.zero;

    /// <summary>
    /// Scratch list of floored positions used only inside ExcludeSamePos; it is cleared before and
    /// after each pass.
    /// </summary>
    private List<Vector3> m_TmpPos = new List<Vector3>();

    /// <summary>
    /// Result buffer that WrapText reuses: each call clears it, so a caller that keeps the returned
    /// list must copy it first.
    /// </summary>
    private List<string> m_WrapText = new List<string>();

    /// <summary>
    /// Marker plus icon name for every icon outside group "g000"; sticker names after the marker
    /// are six characters long when WrapText and UpdateText cut them out.
    /// </summary>
    private List<string> m_StickersStr = new List<string>();

    /// <summary>
    /// Marker plus icon name for icons in group "g000"; those names are cut as three characters
    /// after the marker.
    /// </summary>
    private List<string> m_EmotcionsStr = new List<string>();

    public List<CategoryInfo> m_CategoryInfos = new List<CategoryInfo>();

    public List<GroupIconsInfo> m_GroupIconsInfos = new List<GroupIconsInfo>();

    /// <summary>
    /// Object pool, one entry per sticker name; entries are found by linear ordinal name search.
    /// </summary>
    private List<StickerInfo> m_ChatSticker = new List<StickerInfo>();

    /// <summary>
    /// Template cloned for stickers and emoticons; it must carry UIStickerAnimation, UIWidget and
    /// usually UISprite.
    /// </summary>
    public GameObject cloneObj;

    /// <summary>
    /// Template cloned for custom image stickers, needing UITexture and UIWidget.
    /// </summary>
    public GameObject cloneObjCustom;

    /// <summary>
    /// Template cloned for custom sound entries; UpdateText_CustomSound expects UIWidget and
    /// UITexture on it.
    /// </summary>
    public GameObject cloneObjCustomSound;

    private Vector3 floorPos = Vector3.zero;

    /// <summary>
    /// Starting x of the text after the speaker prefix. WrapText resets it to 0 and then adds the
    /// printed width of the speaker line; the UpdateText methods start placement from it.
    /// </summary>
    public float BasePosX;

    /// <summary>
    /// Message being laid out; UpdateText registers pooled sticker animations on it, and the sound
    /// path reads it to decide on auto-play.
    /// </summary>
    public Lobby.ChatMessage curChatMsg;

    /// <summary>
    /// Speaker of the current message, copied onto custom sticker and sound components and compared
    /// with the local player's name.
    /// </summary>
    public string SpeakName = string.Empty;

    public int FrameW;

    public int FrameH;

    /// <summary>
    /// When true, UpdateText and UpdateText_CustomSticker start at x 0 instead of BasePosX.
    /// </summary>
    public bool IsMessageHead;


    /// <summary>
    /// Creates the manager on first access and returns the same object afterwards until Dispose is
    /// called.
    /// </summary>
    public static StickerMgr Instance
    {
        get
        {
            if (m_Sticker == null)
            {
                m_Sticker = new StickerMgr();
            }
            return m_Sticker;
        }
    }

    /// <summary>
    /// Builds the four one-character marker strings from fixed character codes; the layout code
    /// compares against codes 24 and 27 directly.
    /// </summary>
    public StickerMgr()
    {
        m_PhotoPrefixStr = Convert.ToChar(24).ToString();
        m_StickerPrefixStr = Convert.ToChar(27).ToString();
        m_SpeechFramePfxStr = Convert.ToChar(23).ToString();
        m_StickerLineEmptyStr = Convert.ToChar(25).ToString();
    }

    /// <summary>
    /// Drops the shared instance; the next Instance access starts with no parsed tables and an
    /// empty pool.
    /// </summary>
    public static void Dispose()
    {
        m_Sticker = null;
    }

    /// <summary>
    /// GroupIconsInfo is a struct, so each element is copied, changed and written back; setting
    /// m_Atlas on the indexer result alone would not change the list.
    /// </summary>
    public void ClearGroupAtlas()
    {
        for (int i = 0; i < m_GroupIconsInfos.Count; i++)
        {
            GroupIconsInfo iconInfo = m_GroupIconsInfos[i];
            iconInfo.m_Atlas = null;
            m_GroupIconsInfos[i] = iconInfo;
        }
    }

    /// <summary>
    /// Parses both tables once: if categories are already loaded the call returns at once, so a
    /// second call with different files has no effect.
    /// </summary>
    public void init(TextAsset categoryTxt, TextAsset groupIconsTxt)
    {
        if (m_CategoryInfos.Count > 0)
        {
            return;
        }
        int column = 0;
        string text = string.Empty;

        //解析分类数据
        string[] stringList = categoryTxt.text.Split(new string[]
        {
            "\r\n",
            "\n"
        }, StringSplitOptions.None);

        // Empty cells are skipped and do not advance the column counter, so a doubled tab
        // shifts the later columns left instead of leaving a gap. Blank rows still add an all-null
        // CategoryInfo.
        for (int i = 1; i < stringList.Length; i++)
        {
            // The row loop starts at 1, so the first line of each file is taken as a header;
            // column restarts at 0 on every row.
            column = 0;
            string[] categoryList = stringList[i].Split(new string[]
            {
                "\t"
            }, StringSplitOptions.None);

            CategoryInfo categoryInfo = default(CategoryInfo);
            for (int j = 0; j < categoryList.Length; j++)
            {
                if (!string.IsNullOrEmpty(categoryList[j]))
                {
                    // Every space is removed, including inner ones, so a cell "a b" is stored as
                    // "ab".
                    text = categoryList[j].Replace(" ", string.Empty);
                    switch (column)
                    {
                        case 0:
                            categoryInfo.m_Name = text;
                            break;
                        case 1:
                            categoryInfo.m_Hint = text;
                            break;
                        case 2:
                            categoryInfo.m_Normal = text;
                            break;
                        case 3:
                            categoryInfo.m_Hover = text;
                            break;
                        case 4:
                            categoryInfo.m_Pressed = text;
                            break;
                        default:
                            break;
                    }
                    column++;
                }
            }
            m_CategoryInfos.Add(categoryInfo);
        }


        //解析图标数据
        text = string.Empty;
        // Icon rows follow the same empty-cell rule as the category rows: the columns are icon
        // name, group name, hint, width and height.
        stringList = groupIconsTxt.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

        for (int i = 1; i < stringList.Length; i++)
        {
            column = 0;
            string[] iconTxt = stringList[i].Split(new string[] { "\t" }, StringSplitOptions.None);

            GroupIconsInfo groupIconsInfo = default(GroupIconsInfo);
            // The atlas is not read from the file; it stays null here and is also reset to null by
            // ClearGroupAtlas.
            groupIconsInfo.m_Atlas = null;

            for (int j = 0; j < iconTxt.Length; j++)
            {
                if (!string.IsNullOrEmpty(iconTxt[j]))
                {
                    text = iconTxt[j].Replace(" ", string.Empty);
                    switch (column)
                    {
                        case 0:
                            groupIconsInfo.m_IconName = text;
                            break;
                        case 1:
                            groupIconsInfo.m_GroupName = text;
                            break;
                        case 2:
                            groupIconsInfo.m_Hint = text;
                            break;
                        case 3:
                            // Width and height use int.Parse, so a non-numeric value in column 3
                            // or 4 throws a FormatException and stops the rest of the load.
                            groupIconsInfo.m_Width = int.Parse(text);
                            break;
                        case 4:
                            groupIconsInfo.m_Height = int.Parse(text);
                            break;
                        default:
                            break;
                    }
                    column++;
                }
            }

            // Rows without a group name are dropped, which removes blank lines; the category table
            // keeps such rows.
            if (string.IsNullOrEmpty(groupIconsInfo.m_GroupName))
            {
                continue;
            }
            m_GroupIconsInfos.Add(groupIconsInfo);
            // Icon names are appended per group, and a repeated icon name is stored again rather
            // than merged.
            if (m_GroupIconsName.ContainsKey(groupIconsInfo.m_GroupName))
            {
                m_GroupIconsName[groupIconsInfo.m_GroupName].Add(groupIconsInfo.m_IconName);
            }
            else
            {
                List<string> iconNames = new List<string>();
                iconNames.Add(groupIconsInfo.m_IconName);
                m_GroupIconsName.Add(groupIconsInfo.m_GroupName, iconNames);
            }
            // Group "g000" feeds the emoticon list and every other group feeds the sticker list;
            // both entries get the marker prefix so that they match the text as it appears in
            // messages.
            if (!groupIconsInfo.m_GroupName.Equals("g000"))
            {
                m_StickersStr.Add(m_StickerPrefixStr + groupIconsInfo.m_IconName);
            }
            else
            {
                m_EmotcionsStr.Add(m_StickerPrefixStr + groupIconsInfo.m_IconName);
            }
        }
    }

    /// <summary>
    /// True when Text begins with any marker-prefixed sticker name; an empty or null string is
    /// never a sticker.
    /// </summary>
    public bool IsStickerStr(string Text)
    {
        if (string.IsNullOrEmpty(Text))
        {
            return false;
        }
        for (int i = 0; i < m_StickersStr.Count; i++)
        {
            if (Public.TextTool.StartsWith(Text, m_StickersStr[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same check, but matches at offset inside text using an ordinal comparison of the pattern's
    /// length, so no substring is allocated; for example text "ab" + marker + name with offset 2
    /// matches.
    /// </summary>
    public bool IsStickerStr(string text, int offset)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        for (int i = 0, imax = m_StickersStr.Count; i < imax; ++i)
        {
            string pattern = m_StickersStr[i];
            if (string.CompareOrdinal(text, offset, pattern, 0, pattern.Length) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Emoticon version of IsStickerStr, testing the start of Text against the "g000" names.
    /// </summary>
    public bool IsEmoticonStr(string Text)
    {
        if (string.IsNullOrEmpty(Text))
        {
            return false;
        }
        for (int i = 0, imax = m_EmotcionsStr.Count; i < imax; ++i)
        {
            if (Public.TextTool.StartsWith(Text, m_EmotcionsStr[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Emoticon check at a position, with the same ordinal comparison as IsStickerStr(text,
    /// offset).
    /// </summary>
    public bool IsEmoticonStr(string text, int offset)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        for (int i = 0, imax = m_EmotcionsStr.Count; i < imax; ++i)
        {
            string pattern = m_EmotcionsStr[i];
            if (string.CompareOrdinal(text, offset, pattern, 0, pattern.Length) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes the animation's GameObject out of the first pool entry that contains it, removing only
    /// the first match in that entry.
    /// </summary>
    public void RemoveSpriteAnimation(UISpriteAnimation sa)
    {
        for (int i = 0; i < m_ChatSticker.Count; i++)
        {
            if (m_ChatSticker[i].m_SpriteAnis == null)
            {
                continue;
            }
            for (int j = 0; j < m_ChatSticker[i].m_SpriteAnis.Count; j++)
            {
                if (m_ChatSticker[i].m_SpriteAnis[j].Equals(sa.gameObject))
                {
                    m_ChatSticker[i].m_SpriteAnis.RemoveAt(j);
                    break;
                }
            }
            // An entry left empty is removed and the scan ends there, because removal shifts the
            // later indexes.
            if (m_ChatSticker[i].m_SpriteAnis.Count == 0)
            {
                m_ChatSticker.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns a pooled animation for StickerName when a free one exists, otherwise clones
    /// cloneObj; with alwaysRecreate the pool is neither searched nor updated.
    /// </summary>
    public UIStickerAnimation GetSpriteAnimation(string StickerName, bool alwaysRecreate)
    {
        int entryIndex = -1;
        if (!alwaysRecreate)
        {
            for (int i = 0, imax = m_ChatSticker.Count; i < imax; ++i)
            {
                if (m_ChatSticker[i].m_StickerName.Equals(StickerName, StringComparison.Ordinal))
                {
                    entryIndex = i;
                    break;
                }
            }
            //检查对象池里是否有该表情
            if (entryIndex != -1)
            {
                int index = -1;

                List<GameObject> objList = m_ChatSticker[entryIndex].m_SpriteAnis;
                // An object is free when it is inactive or its name is empty; active objects with
                // a name are in use and are skipped.
                for (int m = 0, mmax = objList.Count; m < mmax; ++m)
                {
                    GameObject obj = objList[m];
                    if (obj.gameObject.activeSelf)
                    {
                        if (!obj.name.Equals(string.Empty))
                        {
                            continue;
                        }
                    }
                    index = m;
                    break;
                }
                if (index != -1)
                {
                    // A free object without UIStickerAnimation is not returned; the code goes on
                    // to clone a new one.
                    UIStickerAnimation uiStickerAnimation = m_ChatSticker[entryIndex].m_SpriteAnis[index].GetComponent<UIStickerAnimation>();
                    if (uiStickerAnimation != null)
                    {
                        return uiStickerAnimation;
                    }
                }
            }
        }

        // A fresh clone has its sprite name and atlas cleared, so it shows nothing until the
        // animation sets them.
        UIStickerAnimation cloneAnimation = UnityEngine.Object.Instantiate(cloneObj).GetComponent<UIStickerAnimation>();
        UISprite sprite = cloneAnimation.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = string.Empty;
            sprite.atlas = null;
        }
        Vector2 stickerAniSize = GetStickerAniSize(StickerName);
        // Names starting with "000" get a left pivot and all others bottom-left, which sets how
        // the widget lines up with the text baseline.
        if (Public.TextTool.StartsWith(StickerName, "000"))
        {
            cloneAnimation.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
        }
        else
        {
            cloneAnimation.GetComponent<UIWidget>().pivot = UIWidget.Pivot.BottomLeft;
        }

        // Size comes from the icon table; an unknown name yields 0 by 0.
        cloneAnimation.GetComponent<UIWidget>().SetDimensions((int)stickerAniSize.x, (int)stickerAniSize.y);
        // With alwaysRecreate the clone is not pooled, so the caller alone holds it and must
        // destroy it.
        if (!alwaysRecreate)
        {
            if (entryIndex == -1)
            {
                StickerInfo item = new StickerInfo
                {
                    m_StickerName = StickerName,
                    m_SpriteAnis = new List<GameObject>()
                };
                item.m_SpriteAnis.Add(cloneAnimation.gameObject);
                m_ChatSticker.Add(item);
            }
            else
            {
                m_ChatSticker[entryIndex].m_SpriteAnis.Add(cloneAnimation.gameObject);
            }
        }
        return cloneAnimation;
    }

    /// <summary>
    /// Same pooling as GetSpriteAnimation, but for custom image stickers that need a UITexture on
    /// the pooled object.
    /// </summary>
    public GameObject GetCustomStickerObject(string StickerName, bool alwaysRecreate)
    {
        int entryIndex = -1;
        if (!alwaysRecreate)
        {
            for (int i = 0, imax = m_ChatSticker.Count; i < imax; ++i)
            {
                if (m_ChatSticker[i].m_StickerName.Equals(StickerName, StringComparison.Ordinal))
                {
                    entryIndex = i;
                    break;
                }
            }

            //检查对象池里是否有该表情
            if (entryIndex != -1)
            {
                int index = -1;

                List<GameObject> objList = m_ChatSticker[entryIndex].m_SpriteAnis;

                for (int m = 0, mmax = objList.Count; m < mmax; ++m)
                {
                    GameObject obj = objList[m];
                    if (obj.gameObject.activeSelf)
                    {
                        if (!obj.name.Equals(string.Empty))
                        {
                            continue;
                        }
                    }
                    index = m;
                    break;
                }

                if (index != -1)
                {
                    UITexture uiTexture = m_ChatSticker[entryIndex].m_SpriteAnis[index].GetComponent<UITexture>();
                    if (uiTexture != null)
                    {
                        return uiTexture.gameObject;
                    }
                }
            }
        }

        GameObject cloneCustomObject = UnityEngine.Object.Instantiate(cloneObjCustom);
        UITexture uiTextureComp = cloneCustomObject.GetComponent<UITexture>();
        if (uiTextureComp != null)
        {
            // The child label may be inactive on the template, so it is searched with
            // includeInactive and switched on.
            UILabel labelComp = uiTextureComp.GetComponentInChildren<UILabel>(true);
            if (labelComp != null)
            {
                labelComp.gameObject.SetActive(true);
            }
        }

        cloneCustomObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.BottomLeft;
        // Custom stickers have a fixed 128 by 128 size, which UpdateText_CustomSticker also uses
        // for its line-fit test.
        cloneCustomObject.GetComponent<UIWidget>().SetDimensions(128, 128);

        if (!alwaysRecreate)
        {
            if (entryIndex == -1)
            {
                StickerInfo item = new StickerInfo
                {
                    m_StickerName = StickerName,
                    m_SpriteAnis = new List<GameObject>()
                };
                item.m_SpriteAnis.Add(cloneCustomObject);
                m_ChatSticker.Add(item);
            }
            else
            {
                m_ChatSticker[entryIndex].m_SpriteAnis.Add(cloneCustomObject);
            }
        }
        return cloneCustomObject;
    }

    /// <summary>
    /// Sound entries share one object per name: any existing object is returned whether active or
    /// not, and a new one is cloned only when the name has no entry or the entry is empty.
    /// </summary>
    public GameObject GetCustomSoundObject(string StickerName, bool alwaysRecreate)
    {
        int entryIndex = -1;
        if (!alwaysRecreate)
        {
            entryIndex = m_ChatSticker.FindIndex(a => a.m_StickerName.Equals(StickerName));
            if (entryIndex != -1)
            {
                //在传入参数有效的情况下，m_ChatSticker列表中如果有匹配的sticker数据，直接返回
                if (m_ChatSticker[entryIndex].m_SpriteAnis.Count > 0)
                {
                    return m_ChatSticker[entryIndex].m_SpriteAnis[0];
                }
            }
        }
        GameObject cloneSoundObject = UnityEngine.Object.Instantiate(cloneObjCustomSound);
        cloneSoundObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.BottomLeft;
        // Sound entries are fixed at 360 by 36.
        cloneSoundObject.GetComponent<UIWidget>().SetDimensions(360, 36);
        if (!alwaysRecreate)
        {
            if (entryIndex == -1)
            {
                StickerInfo item = new StickerInfo
                {
                    m_StickerName = StickerName,
                    m_SpriteAnis = new List<GameObject>()
                };
                item.m_SpriteAnis.Add(cloneSoundObject);
                m_ChatSticker.Add(item);
            }
            else
            {
                m_ChatSticker[entryIndex].m_SpriteAnis.Add(cloneSoundObject);
            }
        }
        return cloneSoundObject;
    }

    public void RemoveCustomSoundObjectByChatMessage(Lobby.ChatMessage data)
    {
        if (data == null)
        {
            return;
        }
        // Reads the message's first "[url=7" tag and removes the pool entry named inside it.
        string messageText = data.Message;
        if (string.IsNullOrEmpty(messageText))
        {
            return;
        }
        int startIndex = messageText.IndexOf("[url=7", 0, StringComparison.Ordinal);
        if (startIndex < 0)
        {
            return;
        }
        // The search for the closing tag starts where the name starts, after startIndex.
        int endIndex = messageText.IndexOf("][/url]", startIndex + 6, StringComparison.Ordinal);
        if (endIndex < 0)
        {
            return;
        }
        // The name starts 6 characters after the tag start, the length of "[url=7"; for
        // "[url=7abc][/url]" startIndex is 0, endIndex is 9 and the name is "abc".
        string soundEmoji = messageText.Substring(startIndex + 6, endIndex - (startIndex + 6));
        if (string.IsNullOrEmpty(soundEmoji))
        {
            return;
        }
        //列表里查找名称与soundEmoji一致的音效表情数据
        RemoveCustomSoundObject(soundEmoji);
    }

    /// <summary>
    /// Removes the first pool entry with this exact name and destroys all its objects, last to
    /// first; the method does not check the kind of object.
    /// </summary>
    public void RemoveCustomSoundObject(string stickerName)
    {
        StickerInfo delSticker = null;
        for (int i = 0, iMax = m_ChatSticker.Count; i < iMax; i++)
        {
            delSticker = m_ChatSticker[i];
            if (delSticker.m_StickerName.Equals(stickerName, StringComparison.Ordinal))
            {
                m_ChatSticker.RemoveAt(i);
                List<GameObject> cloneSoundObject = delSticker.m_SpriteAnis;
                for (int j = cloneSoundObject.Count - 1; j >= 0; j--)
                {
                    UnityEngine.Object.Destroy(cloneSoundObject[j]);
                }
                return;
            }
        }
    }

    /// <summary>
    /// True when any sticker name (not emoticon) appears anywhere in Text; Text must not be null,
    /// because IndexOf is called on it directly.
    /// </summary>
    public bool HasStickerText(string Text)
    {
        for (int i = 0; i < m_StickersStr.Count; i++)
        {
            if (Text.IndexOf(m_StickersStr[i], 0, StringComparison.Ordinal) != -1)
            {
                return true;
            }
        }
        return false;
    }

    //重置表情数据，只有不显示的才会被重新生成
    public void ResetExtraObjInfo()
    {
        StickerInfo stickerInfo = null;
        GameObject targetObj = null;

        for (int i = 0, imax = m_ChatSticker.Count; i < imax; ++i)
        {
            stickerInfo = m_ChatSticker[i];
            if (stickerInfo == null)
            {
                continue;
            }

            List<GameObject> objs = stickerInfo.m_SpriteAnis;
            if (objs == null)
            {
                continue;
            }

            for (int j = 0, jmax = objs.Count; j < jmax; ++j)
            {
                targetObj = objs[j];
                if (targetObj == null)
                {
                    continue;
                }

                // Sound objects stay active and keep their name, being hidden only through Alpha,
                // so GetCustomSoundObject can reuse them; all other objects get an empty name and
                // are deactivated, which marks them free for the sprite and custom-sticker pools.
                Lobby.UITextureWithCustomSound audioComp = targetObj.GetComponent<Lobby.UITextureWithCustomSound>();
                if (audioComp != null)
                {
                    audioComp.Alpha = 0;
                }
                else
                {
                    targetObj.name = string.Empty;
                    targetObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The float.Epsilon tolerance makes this an exact comparison, which works because
    /// ExcludeSamePos passes only floored coordinates.
    /// </summary>
    private bool isInTmpPosList(ref Vector3 pos)
    {
        Vector3 tarPos;
        for (int i = 0; i < m_TmpPos.Count; i++)
        {
            tarPos = m_TmpPos[i];
            if (Mathf.Abs(tarPos.x - pos.x) < float.Epsilon)
            {
                if (Mathf.Abs(tarPos.y - pos.y) < float.Epsilon)
                {
                    if (Mathf.Abs(tarPos.z - pos.z) < float.Epsilon)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps one active pooled object per whole-unit position: the first object found at a floored
    /// position keeps its place, and any later one with the same floored position is pushed to a
    /// very large y.
    /// </summary>
    public void ExcludeSamePos()
    {
        int totalCount = m_ChatSticker.Count;
        int subCount = 0;

        List<GameObject> spriteAnis = null;
        m_TmpPos.Clear();

        for (int i = 0; i < totalCount; i++)
        {
            spriteAnis = m_ChatSticker[i].m_SpriteAnis;
            subCount = spriteAnis.Count;

            for (int j = 0; j < subCount; j++)
            {
                if (spriteAnis[j].activeSelf)
                {
                    m_CurPos = spriteAnis[j].transform.localPosition;

                    // For example (10.7, -3.2, 0) floors to (10, -4, 0), so objects at (10.7,
                    // -3.2, 0) and (10.1, -3.9, 0) count as the same spot.
                    floorPos.x = Mathf.Floor(m_CurPos.x);
                    floorPos.y = Mathf.Floor(m_CurPos.y);
                    floorPos.z = Mathf.Floor(m_CurPos.z);
                    if (isInTmpPosList(ref floorPos))
                    {
                        // Only y is changed; x and z stay, and the moved object remains active.
                        m_CurPos.y = 9.999999E+06f;
                        spriteAnis[j].transform.localPosition = m_CurPos;
                    }
                    else
                    {
                        m_TmpPos.Add(floorPos);
                    }
                }
            }
        }

        m_TmpPos.Clear();
    }
    /// <summary>
    /// 换行模仿NGUI的WordWrap
    /// </summary>
    public List<string> WrapText(string Text, UILabel Label, bool ignoreSticker = false, bool bHasFrame = false, string SpeakLineStr = "")
    {
        // Returns m_WrapText itself; null or empty text, or a null label, gives an empty list.
        m_WrapText.Clear();

        if (string.IsNullOrEmpty(Text) || Label == null)
        {
            return m_WrapText;
        }
        // Loads the label's font settings into NGUIText, which every CalculatePrintedSize call
        // below depends on.
        Label.UpdateNGUIText();
        //当前行宽
        float curlineLen = 0f;
        string strMiddle = "";
        string lineColor = "";
        string lineString = "";
        string stickerTxt = "";
        string tmpstr = "";
        string strLeft = "";
        string StickerPrefixStr = "";

        //chr;
        int chr = 0;
        //nw
        float nw = 0f;
        //lineMaxWidth;
        float lineMaxWidth = 0f;
        //height
        float height = 0f;
        BasePosX = 0f;
        //color
        bool inColor = false;
        bool bSpaceChar = true;
        bool bIsEmoji = false;
        // BasePosX is measured only when the text holds the photo marker; the speaker line is
        // stripped of symbols and its visible characters are summed by printed width.
        if (Text.IndexOf(m_PhotoPrefixStr, 0, StringComparison.Ordinal) != -1)
        {
            if (!string.IsNullOrEmpty(SpeakLineStr))
            {
                SpeakLineStr = NGUIText.StripSymbols(SpeakLineStr);
                for (int i = 0; i < SpeakLineStr.Length; i++)
                {
                    if (SpeakLineStr[i] == '[')
                    {
                        // A '[' skips seven more characters plus the loop step, which covers an
                        // eight-character tag such as a colour code.
                        i += 7;
                    }
                    else if (SpeakLineStr[i] > ' ')
                    {
                        BasePosX += NGUIText.CalculatePrintedSize(SpeakLineStr[i].ToString()).x;
                    }
                }
            }
        }

        // The first line begins after the speaker prefix; wrapped lines start at BasePosX again.
        curlineLen = BasePosX;

        for (int i = 0, imax = Text.Length; i < imax; i++)
        {
            bSpaceChar = true;
            chr = Text[i];
            switch (chr)
            {
                case 24:
                    strLeft += m_PhotoPrefixStr;
                    break;
                case 27:
                    bIsEmoji = false;
                    bSpaceChar = false;

                    // The marker is matched against both lists using the rest of the text;
                    // emoticons are tested first.
                    strMiddle = Text.Substring(i);
                    if (IsEmoticonStr(strMiddle))
                    {
                        bIsEmoji = true;
                        // Emoticon names are the three characters after the marker; i ends on the
                        // last of them, and 4 units of spacing are added before the width test.
                        stickerTxt = Text.Substring(i + 1, 3);
                        i += 3;
                        //额外加宽度 保证大小表情后会留有一定的空白
                        curlineLen += 4f;
                    }
                    else if (IsStickerStr(strMiddle))
                    {
                        // Sticker names are the six characters after the marker.
                        stickerTxt = Text.Substring(i + 1, 6);
                        i += 6;
                    }
                    else
                    {
                        // A marker that starts no known name is dropped: it is neither measured
                        // nor copied into the line.
                        continue;
                    }
                    // With ignoreSticker the marker and its name are skipped, so stickers vanish
                    // from the wrapped output.
                    if (ignoreSticker)
                    {
                        continue;
                    }
                    StickerPrefixStr = m_StickerPrefixStr + stickerTxt;

                    Vector2 stickerAniSize = GetStickerAniSize(stickerTxt);
                    if (bIsEmoji)
                    {
                        // An emoticon that does not fit closes the current line first and then
                        // starts a new line that begins with the emoticon.
                        if (Mathf.RoundToInt(curlineLen + stickerAniSize.x) > Label.width)
                        {
                            if (curlineLen > lineMaxWidth)
                            {
                                lineMaxWidth = curlineLen;
                            }

                            m_WrapText.Add(strLeft + (inColor ? "[-]" : ""));
                            // Filler lines make up the extra height: with a sticker 60 high and a
                            // label 24 high, height goes 36, 12, -12, so two filler lines are
                            // added.
                            height = stickerAniSize.y - Label.height;

                            while (height > 0f)
                            {
                                m_WrapText.Add(BasePosX > 0f ? (m_PhotoPrefixStr + m_StickerLineEmptyStr) : m_StickerLineEmptyStr);
                                height -= Label.height;
                            }
                            curlineLen = stickerAniSize.x + BasePosX;
                            // lineString still holds the last colour code read, so the new line
                            // begins with that colour.
                            strLeft = lineString + (BasePosX > 0f ? (m_PhotoPrefixStr + StickerPrefixStr) : StickerPrefixStr);
                            break;
                        }
                    }
                    // Stickers always take this path, as do emoticons that fail the width test; an
                    // emoticon that passed the earlier test sets the running width and skips this
                    // branch.
                    if (!bIsEmoji || Mathf.RoundToInt(curlineLen + stickerAniSize.x) > Label.width)
                    {
                        //补足高度
                        height = stickerAniSize.y - Label.height;
                        while (height > 0f)
                        {
                            m_WrapText.Add(BasePosX > 0f ? (m_PhotoPrefixStr + m_StickerLineEmptyStr) : m_StickerLineEmptyStr);
                            height -= Label.height;
                        }

                        if (curlineLen > lineMaxWidth)
                        {
                            lineMaxWidth = curlineLen;
                        }

                        curlineLen = stickerAniSize.x + BasePosX;
                        // The line text is extended rather than flushed, so the filler lines end
                        // up in the output before the line that holds the sticker.
                        strLeft += lineString + (BasePosX > 0f ? (m_PhotoPrefixStr + StickerPrefixStr) : StickerPrefixStr);
                    }
                    else
                    {
                        // An emoticon that fits stays inline and adds its width to the current
                        // line.
                        curlineLen += stickerAniSize.x;
                        strLeft += StickerPrefixStr;
                    }
                    break;
                case '[':
                    tmpstr = Text.Substring(i, Text.Length - i);
                    // A valid "[rrggbb]" code is copied whole and i moves to its closing bracket;
                    // the first code seen becomes lineColor, which every wrapped text line starts
                    // with.
                    if (IsColorCode(tmpstr, out lineString))
                    {
                        i += 7;
                        inColor = true;
                        bSpaceChar = false;
                        strLeft += lineString;

                        if (string.IsNullOrEmpty(lineColor))
                        {
                            lineColor = lineString;
                        }
                    }
                    else
                    {
                        // A "[-]" colour close is copied through and its three characters are
                        // skipped from measuring.
                        if (tmpstr.Length >= 3)
                        {
                            if (tmpstr[1] == '-')
                            {
                                if (tmpstr[2] == ']')
                                {
                                    i += 2;
                                    bSpaceChar = false;
                                    strLeft += "[-]";
                                }
                            }
                        }
                    }
                    break;
            }
            // Marker, colour and close tags never count toward the width; every other character is
            // measured one at a time.
            if (!bSpaceChar)
            {
                continue;
            }
            nw = NGUIText.CalculatePrintedSize(Text[i].ToString()).x;
            // Widths are rounded before the test: with width 200, a line at 195.6 plus a glyph of
            // 5 gives 200.6, which rounds to 201, so the glyph moves to a new line.
            if (Mathf.RoundToInt(curlineLen + nw) > Label.width)
            {
                if (curlineLen >= lineMaxWidth)
                {
                    lineMaxWidth = curlineLen + 4f;
                }
                m_WrapText.Add(strLeft + "[-]");
                curlineLen = nw + BasePosX;
                // The character that overflowed opens the next line, after the first colour code
                // and, when BasePosX is positive, the photo marker.
                strLeft = lineColor + (BasePosX > 0f ? (m_PhotoPrefixStr + Text[i].ToString()) : Text[i].ToString());
            }
            else
            {
                curlineLen += nw;
                strLeft += Text[i].ToString();
            }
        }

        // The last line gets a colour close only if a colour code was seen somewhere in the text.
        m_WrapText.Add(inColor ? (strLeft + "[-]") : strLeft);
        return m_WrapText;
    }

    /// <summary>
    /// Recognises an eight-character colour code at the start of Text: '[' then six hex digits then
    /// ']'; for "[ff8800]abc" OutputStr becomes "[ff8800]". On failure OutputStr is empty.
    /// </summary>
    private bool IsColorCode(string Text, out string OutputStr)
    {
        OutputStr = string.Empty;
        if (Text.Length >= 8)
        {
            if (Text[0] == '[' && Text[7] == ']')
            {
                StringBuilder buff = new StringBuilder(8);

                buff.Append(Text[0]);

                for (int i = 1; i < 7; ++i)
                {
                    if (!NGUIText.IsHex(Text[i]))
                    {
                        return false;
                    }
                    buff.Append(Text[i]);
                }
                buff.Append(Text[7]);
                OutputStr = buff.ToString();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// UILabel显示图片/音频的方式
    /// </summary>
    public void UpdateText(UIPanel Parent, UILabel Label, bool alwaysRecreate = false, UIPanel SpeechFrame = null)
    {
        // Places objects for a label's text: first a custom-sticker tag, then a custom-sound tag,
        // and when neither is handled, one pooled object for each known sticker or emoticon in the
        // text. It returns early on a null panel, a null label or empty text.
        if (Parent == null)
        {
            return;
        }
        if (Label == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(Label.text))
        {
            return;
        }
        Label.UpdateNGUIText();
        int idx = 0;
        bool bIsEmoji = false;
        float curlineLen = 0f;
        float offset = 0f;
        string strCheck = "";
        string stickerTxt = "";
        // Custom tags are tried only without alwaysRecreate; a label whose text holds a tag is
        // then handled by that helper alone.
        if (!alwaysRecreate)
        {
            if (UpdateText_CustomSticker(Parent, Label, alwaysRecreate))
            {
                return;
            }
        }

        if (!alwaysRecreate)
        {
            if (UpdateText_CustomSound(Parent, Label, alwaysRecreate))
            {
                return;
            }
        }

        // Positions come from the symbol-stripped text, so colour tags take no width.
        strCheck = NGUIText.StripSymbols(Label.text);
        // Following lines start at BasePosX unless the label is a message head or alwaysRecreate
        // is set, in which case placement starts at 0.
        if (!alwaysRecreate && !IsMessageHead)
        {
            curlineLen = BasePosX;
        }
        for (int i = 0; i < strCheck.Length; i++)
        {
            idx = strCheck[i];
            switch (idx)
            {
                // The photo marker adds no width.
                case 24:
                    {
                        break;
                    }

                case 27:
                    {
                        bIsEmoji = false;
                        // Emoticons sit at y 0 and gain 4 units of spacing in width; stickers sit
                        // 20 units lower and begin at BasePosX when nothing has been placed yet.
                        if (IsEmoticonStr(strCheck, i))
                        {
                            stickerTxt = strCheck.Substring(i + 1, 3);
                            i += 3;
                            offset = 0f;
                            bIsEmoji = true;
                        }
                        else if (IsStickerStr(strCheck, i))
                        {
                            stickerTxt = strCheck.Substring(i + 1, 6);
                            i += 6;
                            offset = -20f;
                            if (curlineLen == 0f)
                            {
                                curlineLen = BasePosX;
                            }
                        }
                        else
                        {
                            continue;
                        }

                        // not found sticker from cache
                        int index = FindIconInfoIndex(stickerTxt);
                        if (index == -1)
                        {
                            continue;
                        }

                        // Stored names beginning with "|*" are pooled and shown as "000" plus the
                        // rest; GetStickerAniSize turns the name back for its lookup.
                        stickerTxt = stickerTxt.Replace("|*", "000");
                        if (string.IsNullOrEmpty(stickerTxt))
                        {
                            continue;
                        }

                        // appen one sticker animation
                        UIStickerAnimation stickerAni = GetSpriteAnimation(stickerTxt, alwaysRecreate);
                        // Only pooled animations are registered on the message; recreated ones are
                        // not.
                        if (curChatMsg != null && !alwaysRecreate)
                        {
                            curChatMsg.addStickerAnimation(stickerAni);
                        }
                        Vector2 stickerAniSize = GetStickerAniSize(stickerTxt);
                        if (bIsEmoji)
                        {
                            stickerAniSize.x += 4f;
                        }
                        //Do newline
                        if (Mathf.RoundToInt(curlineLen + stickerAniSize.x) > Label.width)
                        {
                            // A wrap only resets x to 0; y stays at the fixed offset, so wrapped
                            // stickers share the first row's height.
                            curlineLen = 0f;
                        }
                        if (stickerAni != null)
                        {
                            stickerAni.name = stickerTxt;
                            // The position is set in the label's space, and the object is then
                            // moved under Parent; Unity keeps its world position when the parent
                            // changes.
                            stickerAni.transform.parent = Label.transform;
                            stickerAni.transform.localPosition = new Vector3(curlineLen, offset, 0f);
                            stickerAni.transform.localScale = Vector3.one;
                            stickerAni.gameObject.SetActive(true);
                            stickerAni.transform.parent = Parent.transform;

                            UISprite uiSprite = stickerAni.GetComponent<UISprite>();
                            if (uiSprite != null)
                            {
                                uiSprite.enabled = true;
                            }
                        }
                        curlineLen += stickerAniSize.x;
                        break;
                    }

                default:
                    {
                        // Any other character moves the pen by its printed width under the label's
                        // font settings.
                        curlineLen += NGUIText.CalculatePrintedSize(strCheck[i].ToString()).x;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Ordinal search of the loaded icon table; returns -1 when the name is absent, which makes
    /// UpdateText skip that sticker.
    /// </summary>
    private int FindIconInfoIndex(string iconName)
    {
        int result = -1;
        for (int i = 0, imax = m_GroupIconsInfos.Count; i < imax; ++i)
        {
            if (m_GroupIconsInfos[i].m_IconName.Equals(iconName, StringComparison.Ordinal))
            {
                result = i;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Handles only the first "[url=6" tag in the label's text; when one is found with a closing
    /// "][/url]" the method returns true, so UpdateText places nothing else.
    /// </summary>
    private bool UpdateText_CustomSticker(UIPanel Parent, UILabel Label, bool alwaysRecreate)
    {
        if (Label == null)
        {
            return false;
        }
        string labelText = Label.text;
        int startIndex = labelText.IndexOf("[url=6", 0, StringComparison.Ordinal);
        if (startIndex < 0)
        {
            return false;
        }
        int endIndex = labelText.IndexOf("][/url]", startIndex + 6, StringComparison.Ordinal);
        if (endIndex < 0)
        {
            return false;
        }

        float curlineLen = 0f;
        if (!IsMessageHead)
        {
            curlineLen = BasePosX;
        }

        // As with sound tags, the name starts after the six characters of "[url=6" and runs to the
        // closing tag.
        string stickerTxt = labelText.Substring(startIndex + 6, endIndex - (startIndex + 6));
        GameObject customStickerObject = GetCustomStickerObject(stickerTxt, alwaysRecreate);
        customStickerObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.BottomLeft;

        //Do newline
        if (Mathf.RoundToInt(curlineLen + 128) > Label.width)
        {
            // The 128-unit width must fit after the start x; with BasePosX 100 and a label 200
            // wide, 228 exceeds 200 and the sticker starts at x 0.
            curlineLen = 0f;
        }
        if (customStickerObject != null)
        {
            customStickerObject.name = stickerTxt;
            customStickerObject.transform.parent = Label.transform;
            customStickerObject.transform.localPosition = new Vector3(curlineLen, -22f, 0f);
            customStickerObject.transform.localScale = Vector3.one;
            customStickerObject.SetActive(true);
            customStickerObject.transform.parent = Parent.transform;
            // The collider is resized after activation and reparenting so that it matches the
            // final widget.
            customStickerObject.GetComponent<UIWidget>().ResizeCollider();

            Lobby.UITextureWithCustomSticker resSticker = customStickerObject.GetComponent<Lobby.UITextureWithCustomSticker>();
            if (resSticker != null)
            {
                resSticker.SpeakerName = SpeakName;
            }
        }
        return true;
    }

    /// <summary>
    /// Handles only the first "[url=7" tag, always placing it at x BasePosX and y -18 regardless of
    /// IsMessageHead, and returns true whenever a well-formed tag exists.
    /// </summary>
    private bool UpdateText_CustomSound(UIPanel parent, UILabel label, bool alwaysRecreate)
    {
        if (label == null)
        {
            return false;
        }
        string labelText = label.text;
        int startIndex = labelText.IndexOf("[url=7", 0, StringComparison.Ordinal);
        if (startIndex < 0)
        {
            return false;
        }
        int endIndex = labelText.IndexOf("][/url]", startIndex + 6, StringComparison.Ordinal);
        if (endIndex < 0)
        {
            return false;
        }
        string soundEmoji = labelText.Substring(startIndex + 6, endIndex - (startIndex + 6));

        GameObject customSoundObject = GetCustomSoundObject(soundEmoji, alwaysRecreate);
        customSoundObject.GetComponent<UIWidget>().pivot = UIWidget.Pivot.BottomLeft;
        if (customSoundObject != null)
        {
            customSoundObject.name = soundEmoji;
            customSoundObject.transform.parent = label.transform;
            customSoundObject.transform.localPosition = new Vector3(BasePosX, -18f, 0f);
            customSoundObject.transform.localScale = Vector3.one;
            customSoundObject.SetActive(true);
            customSoundObject.transform.parent = parent.transform;
            customSoundObject.GetComponent<UIWidget>().ResizeCollider();
            customSoundObject.GetComponent<UITexture>().alpha = 1f;
            Lobby.UITextureWithCustomSound resSound = customSoundObject.GetComponent<Lobby.UITextureWithCustomSound>();
            if (resSound != null)
            {
                // An empty fileName marks an object set up for the first time; a reused object
                // keeps its file, speaker and gift-button state.
                if (string.IsNullOrEmpty(resSound.fileName))
                {
                    // The gift button is enabled only when the speaker is not the local player.
                    resSound.EnableGiftBtn(!SpeakName.Equals(Lobby.BasicInfo.playerName));
                    resSound.fileName = soundEmoji;
                    resSound.speakerName = SpeakName;
                }
                resSound.Alpha = 1f;
                // Plays at most once per object: only when the message qualifies for auto-play,
                // the object is active in the scene hierarchy and it has not played yet.
                if (curChatMsg != null
                    && ShouldAutoPlay(curChatMsg)
                    && customSoundObject.activeInHierarchy)
                {
                    if (!resSound.AlreadyPlayed)
                    {
                        resSound.PlaySound();
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Only the newest message may auto-play, and then only if the chat controller's auto-play
    /// setting for its channel, whisper or world type is on; other speak types never auto-play.
    /// </summary>
    private bool ShouldAutoPlay(Lobby.ChatMessage message)
    {
        if (!message.isLatest)
        {
            return false;
        }
        switch (message.SpeakType)
        {
            case Lobby.SpeakType.Chat:
                return XMain.instance.lobby.m_ChatController.m_ChatTextMgr.isAutoPlay(Lobby.ChatTextMgr.ChatType.Channel);
            case Lobby.SpeakType.Whisper_Self:
            case Lobby.SpeakType.Whisper_Others:
                return XMain.instance.lobby.m_ChatController.m_ChatTextMgr.isAutoPlay(Lobby.ChatTextMgr.ChatType.Whisper);
            case Lobby.SpeakType.World:
                return XMain.instance.lobby.m_ChatController.m_ChatTextMgr.isAutoPlay(Lobby.ChatTextMgr.ChatType.World);
        }
        return false;
    }

    /// <summary>
    /// Looks up an icon's width and height; a name such as "000abc" is turned into "|*abc" first,
    /// and an unknown name returns 0 by 0.
    /// </summary>
    public Vector2 GetStickerAniSize(string AniName)
    {
        if (Public.TextTool.StartsWith(AniName, "000"))
        {
            AniName = "|*" + AniName.Remove(0, 3);
        }
        Vector2 result = Vector2.zero;
        int infoIndex = m_GroupIconsInfos.FindIndex((GroupIconsInfo info) => {
            return info.m_IconName.Equals(AniName);
        });
        if (infoIndex != -1)
        {
            result.x = m_GroupIconsInfos[infoIndex].m_Width;
            result.y = m_GroupIconsInfos[infoIndex].m_Height;
        }

        return result;
    }

    /// <summary>
    /// Returns the live list held in m_GroupIconsName, so changes by the caller alter the stored
    /// data; an unknown group returns null.
    /// </summary>
    public List<string> GetGroupIconsName(string GroupName)
    {
        if (m_GroupIconsName.ContainsKey(GroupName))
        {
            return m_GroupIconsName[GroupName];
        }
        return null;
    }

    /// <summary>
    /// Moves every pooled object, active or not, up by one label height; for example, with a height
    /// of 24, y -20 becomes 4.
    /// </summary>
    public void LineStrRemovedAdjustPos(UILabel Label)
    {
        Vector3 curPos = Vector3.zero;
        float newPosY = Label.height;

        for (int i = 0, iMax = m_ChatSticker.Count; i < iMax; i++)
        {
            List<GameObject> SpObjs = m_ChatSticker[i].m_SpriteAnis;
            int count = SpObjs.Count;

            for (int j = 0; j < count; j++)
            {
                curPos = SpObjs[j].transform.localPosition;
                curPos.y += newPosY;
                SpObjs[j].transform.localPosition = curPos;
            }
        }
    }

    /// <summary>
    /// Walks the pool from the end so that RemoveAt does not skip items.
    /// </summary>
    public void ClearAllSpAni(bool bDestroy)
    {
        for (int i = m_ChatSticker.Count - 1; i >= 0; i--)
        {
            StickerInfo info = m_ChatSticker[i];
            List<GameObject> SpObjs = info.m_SpriteAnis;

            if (SpObjs != null)
            {
                for (int j = SpObjs.Count - 1; j >= 0; j--)
                {
                    GameObject SpObj = SpObjs[j];
                    // Sound objects are always destroyed; other objects are destroyed only when
                    // bDestroy is true and are otherwise freed for reuse by clearing the name and
                    // deactivating them.
                    if (SpObj.GetComponent<Lobby.UITextureWithCustomSound>() != null)
                    {
                        SpObjs.RemoveAt(j);
                        UnityEngine.Object.Destroy(SpObj);
                    }
                    else
                    {
                        if (bDestroy)
                        {
                            SpObjs.RemoveAt(j);
                            UnityEngine.Object.Destroy(SpObj);
                        }
                        else
                        {
                            SpObj.name = string.Empty;
                            SpObj.SetActive(false);
                        }
                    }
                }
            }

            // An entry with no objects left is dropped from the pool.
            if (SpObjs.Count == 0)
            {
                m_ChatSticker.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Switches each active pooled object off and on again, so its disable and enable callbacks run
    /// once more.
    /// </summary>
    public void ForceRefeshVisible()
    {
        int count = 0;
        List<GameObject> objList = null;
        for (int i = 0; i < m_ChatSticker.Count; i++)
        {
            objList = m_ChatSticker[i].m_SpriteAnis;
            count = objList.Count;
            for (int j = 0; j < count; j++)
            {
                if (objList[j].activeSelf)
                {
                    objList[j].SetActive(false);
                    objList[j].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// One row of the category table, filled from columns 0 to 4 in field order.
    /// </summary>
    public struct CategoryInfo
    {
        public string m_Name;

        public string m_Hint;

        public string m_Normal;

        public string m_Hover;

        public string m_Pressed;
    }

    /// <summary>
    /// One row of the icon table: the icon name, group name, hint, width and height come from
    /// columns 0 to 4.
    /// </summary>
    public struct GroupIconsInfo
    {
        public float m_Width;

        public float m_Height;

        public string m_Hint;

        public string m_IconName;

        public string m_GroupName;

        /// <summary>
        /// Not filled by init; ClearGroupAtlas sets it back to null for every row.
        /// </summary>
        public UIAtlas m_Atlas;
    }
}
