/*
 * Draws one seat for a MachineSelector: a status sprite from a shared atlas, a number label and,
 * when the selector's m_iDivideNum is above 0, an extra caption label cloned from the number
 * label. basicSetup must run first, as the other methods read the selector it stores. redrawSetup
 * redraws only on change and then calls setInfo to pick the caption. pressed sends the displayed
 * number back to the selector.
 */
using UnityEngine;

using Public;
using LitJson;

public class MachineUnit : MonoBehaviour
{
    public UISprite icon;

    public UILabel number;

    private UILabel txtInfo;

    public void setup(int machineNumber, int machineStatus)
    {
    }

    public void basicSetup(UIAtlas atlas, MachineSelector imother)
    {
        mother = imother;
        icon.atlas = atlas;
        icon.spriteName = this.getTextureName(0);

        if (mother.m_iDivideNum > 0)
        {
            txtInfo = NGUITools.AddChild(this.gameObject, number.gameObject).GetComponent<UILabel>();

            txtInfo.fontSize = 16;
            txtInfo.applyGradient = false;
            txtInfo.keepCrispWhenShrunk = UILabel.Crispness.Never;
            txtInfo.transform.localPosition = new Vector2(0, -47);
        }
    }

    private MachineSelector mother;
    private float lastPress;

    public void pressed()
    {
        mother.clickEnter(int.Parse(number.text));
    }

    public MachineUnit()
    {
    }

    private int recNumber = 0;
    private int recStatus = 0;

    public void redrawSetup(MachineSelector.SeatData data, bool forceDraw)
    {
        // The cached values start at 0, so an unforced first call for seat 0 with status 0 changes
        // nothing, not even the caption.
        if (forceDraw == false && this.recNumber == data.seatNumber && this.recStatus == data.seatStatus)
        {
            return;
        }

        this.recNumber = data.seatNumber;
        this.recStatus = data.seatStatus;

        number.text = data.seatNumber + string.Empty;
        // A status other than 0, 1 or 2 keeps the previous sprite.
        if (data.seatStatus == 0)
        {
            icon.spriteName = this.getTextureName(0);
        }
        else if (data.seatStatus == 1)
        {
            icon.spriteName = this.getTextureName(1);
        }
        else if (data.seatStatus == 2)
        {
            icon.spriteName = this.getTextureName(2);
        }

        setInfo();
    }

    public void setInfo()
    {
        if (txtInfo != null)
        {
            // With m_iDivideNum 10, seat 10 gets the yellow front caption and seat 11 the white
            // back one.
            if (this.recNumber <= mother.m_iDivideNum)
            {
                txtInfo.text = mother.m_sFront;
                txtInfo.color = Color.yellow;
            }
            else
            {
                txtInfo.text = mother.m_sBack;
                txtInfo.color = Color.white;
            }
        }
    }

    private string getTextureName(int code)
    {
        if (code == 0)
        {
            return "r0";
        }
        else if (code == 1)
        {
            return "r1";
        }
        else if (code == 2)
        {
            return "r2";
        }

        return string.Empty;
    }
}
