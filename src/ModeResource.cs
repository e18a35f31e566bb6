/*
 * Two Unity components with identical fields, each holding a background texture and a UIAtlas.
 */
using UnityEngine;

public class GoldModeResource : MonoBehaviour
{
    public Texture2D bg;
    public UIAtlas spriteAtlas;
}

public class SilverModeResource : MonoBehaviour
{
    public Texture2D bg;
    public UIAtlas spriteAtlas;
}
