/*
 * Builds a table from palette entry names to colors and shows the palette for picking one. The
 * table comes either from sampling the centre pixel of each child sprite in the atlas texture or,
 * when there is no texture, from a text asset of three-line records. Start builds the table if it
 * is empty and gives every child a click handler. A click raises ChoiceColor with the stored color
 * and the child's name, then hides the palette. GetColorCode turns a name into a bracketed color
 * code, with fixed fallbacks for names not in the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatColor : MonoBehaviour
{
    // 格式 Name RGBA(0,147,255,255) 001500
    struct ColorData
    {
        public Color m_Color;
        /// <summary>
        /// From the texture this is "[RRGGBB]" built from the sampled color; from the text asset it
        /// is the record's third line, taken verbatim.
        /// </summary>
        public string m_ColorCode;
    }

    public UIAtlas m_ColorPlateAtlas;
    public Texture2D m_AllColorTexture;
    public Transform m_AllColorParentTrans;
    public TextAsset m_ColorTXT;

    /// <summary>
    /// Keys are child object names on the texture path, or record names on the text path;
    /// Dictionary.Add throws on a repeated key.
    /// </summary>
    private Dictionary<string, ColorData> m_AllColorData = new Dictionary<string, ColorData>();

    public event Action<Color, string> ChoiceColor;

    // Use this for initialization
    void Start()
    {
        // Skips the build when MakeAllColorData already ran, because a second pass would Add keys
        // that already exist and throw.
        if (m_AllColorData.Count == 0)
            MakeAllColorData();

        // Every child gets the handler, including ones with no table entry; clicking such a child
        // only hides the palette.
        for (int i = 0; i < m_AllColorParentTrans.childCount; ++i)
            UIEventListener.Get(m_AllColorParentTrans.GetChild(i).gameObject).onClick = OnColorClick;
    }

    public void MakeAllColorData()
    {
        // One struct is reused for every entry; because it is a value type, each Add stores its
        // own copy.
        ColorData tempColorData = new ColorData();

        // Falls back to the atlas material's main texture when no texture was assigned directly.
        if (m_AllColorTexture == null && m_ColorPlateAtlas != null)
        {
            if (m_ColorPlateAtlas.spriteMaterial != null)
                m_AllColorTexture = m_ColorPlateAtlas.spriteMaterial.mainTexture as Texture2D;
        }

        // The texture path wins; the text asset is read only when no texture is found and the
        // table is still empty.
        if (m_AllColorTexture != null)
        {
            Transform childTrans;
            UISprite childSprite;
            UISpriteData atlasSprite;
            // Each child must carry a UISprite whose sprite exists in the atlas.
            for (int i = 0; i < m_AllColorParentTrans.childCount; ++i)
            {
                childTrans = m_AllColorParentTrans.GetChild(i);
                childSprite = childTrans.GetComponent<UISprite>();
                atlasSprite = childSprite.GetAtlasSprite();
                
                // The sprite's y is counted down from the top, but GetPixel counts up from the
                // bottom, so the centre row is mirrored against the texture height. For example, a
                // height of 256, y = 10 and sprite height 20 give centre 20, which samples row
                // 236.
                tempColorData.m_Color =
                    m_AllColorTexture.GetPixel(atlasSprite.x + atlasSprite.width / 2,
                    m_AllColorTexture.height - (atlasSprite.y + atlasSprite.height / 2));
                // EncodeColor24 writes only RGB, so the sampled alpha is not part of the code.
                tempColorData.m_ColorCode = GetColorCodeWithBracket(tempColorData.m_Color);

                m_AllColorData.Add(childTrans.name, tempColorData);
            }
        }
        else if (m_AllColorData.Count == 0 && m_ColorTXT != null)
        {
            string m_data = m_ColorTXT.text;
            if (string.IsNullOrEmpty(m_data))
                return;
            // Splits on all three line-ending styles. StringSplitOptions.None keeps blank lines,
            // so a blank line shifts the three-line grouping.
            string[] line = m_data.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            for (int i = 0; i + 2 < line.Length; i += 3)
            {
                string tempName = line[i];
                string tempRGBA = line[i + 1];
                string tempColorCode = line[i + 2];

                // "RGBA(0,147,255,255)" becomes ["0","147","255","255"]; any other component count
                // skips the record.
                string[] tempSplitArrary = tempRGBA.Replace("RGBA(", string.Empty).Replace(")", string.Empty).Split(',');
                if (tempSplitArrary.Length == 4)
                {
                    float r, g, b, a;
                    // A component that fails to parse drops the whole record with no error.
                    if (float.TryParse(tempSplitArrary[0], out r))
                    {
                        if (float.TryParse(tempSplitArrary[1], out g))
                        {
                            if (float.TryParse(tempSplitArrary[2], out b) &&
                                float.TryParse(tempSplitArrary[3], out a))
                            {
                                // Values in the file are 0..255 and are normalised to 0..1 for Color.
                                tempColorData.m_Color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
                                tempColorData.m_ColorCode = tempColorCode;

                                m_AllColorData.Add(tempName, tempColorData);
                            }
                        }
                    }
                }
            }
        }
    }

    public string GetColorCodeWithBracket(Color SrcColor)
    {
        // For example, Color(1,0,0) gives "[FF0000]".
        return "[" + NGUIText.EncodeColor24(SrcColor) + "]";
    }

    public string GetColorCode(string IndexName)
    {
        string tempColorString = "[00FF6C]";//Normal color

        // Table entries take priority, so the built-in "L" and "Z" codes apply only when those
        // names are absent; any other unknown name gets "[00FF6C]".
        if (m_AllColorData.ContainsKey(IndexName))
            tempColorString = m_AllColorData[IndexName].m_ColorCode;
        else
            switch (IndexName)
            {
                case "L": tempColorString = "[E1FF4B]"; break;//Lobby Sticker
                case "Z": tempColorString = GetColorCodeWithBracket(Color.white); break;//Whisper color
                default: break;
            }

        return tempColorString;
    }

    private void OnColorClick(GameObject Sender)
    {
        // The event fires only for names in the table, but the palette is hidden in every case.
        if (ChoiceColor != null)
        {
            if (m_AllColorData.ContainsKey(Sender.name))
                ChoiceColor(m_AllColorData[Sender.name].m_Color, Sender.name);
        }

        NGUITools.SetActive(gameObject, false);
    }

    public void SelectRandomColor()
    {
        while (true)
        {
            // Random.Range with int arguments excludes the upper bound, so the last child is never
            // drawn; with 5 children the index is 0 to 3.
            GameObject SelectColorObj = m_AllColorParentTrans.GetChild(UnityEngine.Random.Range(0, m_AllColorParentTrans.childCount - 1)).gameObject;
            // Draws again whenever the child named "F" comes up; otherwise it acts as if that
            // child were clicked.
            if (!SelectColorObj.name.Equals("F")) { OnColorClick(SelectColorObj); return; }
        }
    }
}
