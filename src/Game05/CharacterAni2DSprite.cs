/*
 * Wraps one character object's UI2DSpriteAni and UI2DSprite so a caller can show and start the
 * frame animation, ask whether it has ended and request a stop; Init must be called first to pick
 * the object.
 */
using UnityEngine;

namespace Game05
{
    public class CharacterAni2DSprite : MonoBehaviour
    {
        private GameObject character;
        private UI2DSpriteAni spriteAni;
        private UI2DSprite sprite;

        [HideInInspector]
        public bool IsEnd;

        public void Init(GameObject obj)
        {
            // obj會指定你要的其中一個character up
            character = obj;
            spriteAni = character.GetComponent<UI2DSpriteAni>();
            sprite = character.GetComponent<UI2DSprite>();
        }

        public void SpriteAniPlay(bool isLoop = false)
        {
            character.SetActive(true);
            spriteAni.ReSet();
            spriteAni.bPlay = true;
            sprite.alpha = 1f;
            // isLoop is passed straight into bEndStop, the same flag SpriteAniStop sets to true.
            spriteAni.bEndStop = isLoop;
        }

        public bool CheckWitchEnd()
        {
            // 要待機在最後一張就會true
            IsEnd = true;
            if (!spriteAni.IsEnd())
            {
                IsEnd = false;
            }
            return IsEnd;
        }

        public void SpriteAniStop()
        {
            // 播放此函數能讓動畫在最後一張停頓
            spriteAni.bEndStop = true;
        }

    }
}
