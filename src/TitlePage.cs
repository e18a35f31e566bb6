/*
 * Destroys its own GameObject when closed; Awake wires the optional close button's click to
 * ClosePage.
 */
using UnityEngine;

public class TitlePage : MonoBehaviour
{
    [SerializeField]
    private UIButton closeButton;

    void Awake()
    {
        if (closeButton)
            EventDelegate.Add(closeButton.onClick, ClosePage);
    }

    public void ClosePage()
    {
        Destroy(this.gameObject);
    }
}
