/*
 * Callbacks that deliver an account name result and ask for a repaint at one data index.
 */
using UnityEngine;

namespace Obravo.UtilityLib.Permission {
public interface IRequestAccountListener
{
    void OnResult(string accountName);
}
}

public interface ScrolledPanelDataCenter
{
    void repaintAsk(int dataIndex, GameObject displayer);
}
