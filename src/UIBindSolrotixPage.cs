using Public;
using UnityEngine;
using Lobby;
using Utility;

/// <summary>
/// Dialog for linking an account; one instance is loaded from the BindSolrotixPage resource when first
/// needed.
/// </summary>
public class UIBindSolrotixPage : MonoBehaviour
{
    private static UIBindSolrotixPage Current;

    /// <summary>
    /// Loads and instantiates the prefab the first time it is accessed.
    /// </summary>
    public static UIBindSolrotixPage m_Current
    {
        get
        {
            if (Current == null)
                Current = (Instantiate(Resources.Load("BindSolrotixPage")) as GameObject).GetComponent<UIBindSolrotixPage>();
            return Current;
        }
    }

    public UIInput m_Psw;
    public UIInput m_PhoneNumber;

    /// <summary>
    /// 顯示[綁定MOLO帳號]介面
    /// </summary>
    public static void Show()
    {
        if (!Current)
            Current = m_Current;

        if (!Current.gameObject.activeSelf)
            NGUITools.SetActive(Current.gameObject, true);
    }

    private void OnDestroy()
    {
        // Clears the static reference so the next Show loads a new instance.
        if (Current != null)
        {
            Destroy(Current);
            Current = null;
        }
    }

    /// <summary>
    /// 按下[註冊MOLO帳號]
    /// </summary>
    public void OnRegiSolrotixBtnClick()
    {
        Application.OpenURL(RentetiaUtility.GetSystemMsg(21241));
    }

    /// <summary>
    /// 按下[綁定]
    /// </summary>
    public void OnBindBtnClick()
    {

    }

    /// <summary>
    /// 按下[取消]
    /// </summary>
    public void OnCancelBtnClick()
    {
        // Only hides the dialog, so the instance and its typed input stay in place for the next
        // Show.
        NGUITools.SetActive(this.gameObject, false);
    }

}
