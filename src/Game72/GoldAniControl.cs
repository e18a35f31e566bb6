/*
 * Switches a ready box, a set of "7" lights and a set of electricity objects on and off, and init
 * hides all three. Lights are switched singly by index, while electricity is switched only all at
 * once.
 */
using UnityEngine;
namespace Game72
{
  public class GoldAniControl : MonoBehaviour
  {
    [SerializeField]
    private GameObject[] AllLight7;

    [SerializeField]
    private GameObject[] AllElectricity7;

    [SerializeField]
    private SpriteEnablePlay ReadyBox;

    public void init()
    {
      closeReadyBox();
      closeAllElectricity7();
      closeAllLight7();
    }

    public void openReadyBox()
    {
      if (ReadyBox != null)
      {
        ReadyBox.gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// Does nothing when no ready box is assigned.
    /// </summary>
    public void closeReadyBox()
    {
      if (ReadyBox != null)
      {
        ReadyBox.gameObject.SetActive(false);
      }
    }

    public void openAllElectricity7()
    {
      for (int i = 0; i < AllElectricity7.Length; i++)
      {
        AllElectricity7[i].SetActive(true);
      }
    }

    public void closeAllElectricity7()
    {
      for (int i = 0; i < AllElectricity7.Length; i++)
      {
        AllElectricity7[i].SetActive(false);
      }
    }

    /// <summary>
    /// Ignores out-of-range indexes, and calls SetActive only when the state would change.
    /// </summary>
    public void openTheLight7(int index)
    {
      if (checkIndex(index))
      {
        if (!AllLight7[index].activeSelf)
        {
          AllLight7[index].SetActive(true);
        }
      }
    }

    public void closeTheLight7(int index)
    {
      if (checkIndex(index))
      {
        if (AllLight7[index].activeSelf)
        {
          AllLight7[index].SetActive(false);
        }
      }
    }

    public void closeAllLight7()
    {
      for (int i = 0; i < AllLight7.Length; i++)
      {
        closeTheLight7(i);
      }
    }

    /// <summary>
    /// The valid range is 0 to AllLight7.Length - 1.
    /// </summary>
    private bool checkIndex(int index)
    {
      return (index >= 0 && AllLight7.Length > index);
    }
  }
}
