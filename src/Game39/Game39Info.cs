/*
 * Runs a paged info panel: arrow buttons step a page index through 0 to 6 with wraparound, a close
 * button returns to page 0, and five numbered buttons each light their own highlight and swap
 * infoSprite to a matching image. OnButtonClick first hides every highlight except the clicked
 * button's, then branches on the button's GameObject name. InfoIsActive clears highlights on each
 * page change. Init must run first, since it attaches the handler.
 */
using UnityEngine;

namespace Game39
{
    public class Game39Info : MonoBehaviour
    {
        public UIButton[] buttonList;
        public UISprite[] buttonPic;
        public UIWidget page2Info;
        public UISprite infoSprite;

        /// <summary>
        /// Highest page index, so there are seven pages, 0 to 6, and both arrows wrap at these
        /// ends.
        /// </summary>
        private int maxPage = 6;
        private int currentPage;

        public void Init()
        {
            // Only the first five entries of buttonList get the handler, so buttonList needs at
            // least five buttons.
            for (int i = 0; i < 5; i++)
            {
                UIEventListener.Get(buttonList[i].gameObject).onClick = OnButtonClick;
            }
        }

        public void OnButtonClick(GameObject btn)
        {
            // Highlights are matched by name: a button named btn2 keeps the sprite named btn2Pic,
            // and all other highlights are hidden.
            for (int i = 0; i < buttonPic.Length; i++)
            {
                if (buttonPic[i].name != btn.name + "Pic")
                {
                    buttonPic[i].alpha = 0;
                }
            }
            switch (btn.name)
            {
                case "btnRight":
                    SoundManager.GetInstance.CloseInfoSoundPlay();
                    // Example: from page 6 the increment gives 7, which exceeds maxPage and wraps
                    // to 0.
                    currentPage++;
                    if (currentPage > maxPage)
                    {
                        currentPage = 0;
                    }
                    // Page 2 clears highlights but keeps the current info image, while every other
                    // page also resets the image to 03_0.
                    if (currentPage == 2)
                    {
                        InfoIsActive(true);
                    }
                    else
                    {
                        InfoIsActive(false);
                    }
                    break;
                case "btnLeft":
                    SoundManager.GetInstance.CloseInfoSoundPlay();
                    currentPage--;
                    if (currentPage < 0)
                    {
                        currentPage = maxPage;
                    }
                    if (currentPage == 2)
                    {
                        InfoIsActive(true);
                    }
                    else
                    {
                        InfoIsActive(false);
                    }
                    break;
                case "btnClose":
                    //此处开始播放关闭音效
                    SoundManager.GetInstance.CloseInfoSoundPlay();
                    currentPage = 0;
                    InfoIsActive(false);
                    break;
                case "btn0":
                    // The first loop left this button's own highlight visible, so a repeat click
                    // finds alpha 1 and does nothing, and the sound plays only when the selection
                    // changes.
                    if (buttonPic[0].alpha == 0)
                    {
                        SoundManager.GetInstance.CloseInfoSoundPlay();
                        buttonPic[0].alpha = 1;
                        infoSprite.spriteName = "03_1";
                    }
                    break;
                case "btn1":
                    if (buttonPic[1].alpha == 0)
                    {
                        SoundManager.GetInstance.CloseInfoSoundPlay();
                        buttonPic[1].alpha = 1;
                        infoSprite.spriteName = "03_2";
                    }
                    break;
                case "btn2":
                    if (buttonPic[2].alpha == 0)
                    {
                        SoundManager.GetInstance.CloseInfoSoundPlay();
                        buttonPic[2].alpha = 1;
                        infoSprite.spriteName = "03_3";
                    }
                    break;
                case "btn3":
                    if (buttonPic[3].alpha == 0)
                    {
                        SoundManager.GetInstance.CloseInfoSoundPlay();
                        buttonPic[3].alpha = 1;
                        infoSprite.spriteName = "03_4";
                    }
                    break;
                case "btn4":
                    if (buttonPic[4].alpha == 0)
                    {
                        SoundManager.GetInstance.CloseInfoSoundPlay();
                        buttonPic[4].alpha = 1;
                        infoSprite.spriteName = "03_5";
                    }
                    break;
                default:
                    break;
            }
        }

        public void InfoIsActive(bool isActive)
        {
            // Each index of buttonList is also used in buttonPic, so buttonPic needs at least as
            // many entries.
            for (int i = 0; i < buttonList.Length; i++)
            {
                if (!isActive)
                {
                    infoSprite.spriteName = "03_0";
                }
                buttonPic[i].alpha = 0;
            }
        }

        public void Page2InfoIsActive(bool isActive)
        {
            // Toggles the whole page2Info object, apart from the highlights and the info image.
            page2Info.gameObject.SetActive(isActive);
        }
    }
}
