/*
 * Shows or hides the assigned OutPanel object on request.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
  public class OutSafeArea : MonoBehaviour
  {
    public GameObject OutPanel;

    public void OutPanelChange(bool active)
    {
      OutPanel.SetActive(active);
    }
  }
}
