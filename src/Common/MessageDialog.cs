/*
 * Puts dialogs on a caller-supplied canvas by loading a prefab from Resources and instantiating it
 * as a child of that canvas. The two error variants fill the prefab's Title and Message texts and
 * return at once. The retry variant is a coroutine the caller must yield on: it waits until the
 * prefab's button calls OnClickRetry, then destroys the dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
  public class MessageDialog : MonoBehaviour
  {
    /// <summary>
    /// Paths are relative to a Resources folder; if a prefab is missing, Resources.Load returns
    /// null and the Instantiate call fails.
    /// </summary>
    private const string ALERT_DIALOG_PREFAB = "Prefabs/Common/ErrorDialogAlert";
    private const string TITLE_DIALOG_PREFAB = "Prefabs/Common/ErrorDialogTitle";
    private const string RETRY_DIALOG_PREFAB = "Prefabs/Common/RetryDialog";
    public Text Title;
    public Text Message;
    private bool isClickedRetry = false;

    public static void ShowDialog(string title, string message, Canvas canvas)
    {
      var alertDialog = Instantiate(Resources.Load<GameObject>(ALERT_DIALOG_PREFAB), canvas.transform);
      alertDialog.GetComponent<MessageDialog>().Init(title, message);
    }

    public static void ShowDialogReturnToTitle(string title, string message, Canvas canvas)
    {
      var titleDialog = Instantiate(Resources.Load<GameObject>(TITLE_DIALOG_PREFAB), canvas.transform);
      titleDialog.GetComponent<MessageDialog>().Init(title, message);
    }

    public static IEnumerator ShowRetryDialog(Canvas canvas)
    {
      var dialog = Instantiate(Resources.Load<GameObject>(RETRY_DIALOG_PREFAB), canvas.transform);
      // Each instance has its own isClickedRetry flag, so this waits only for the button on this
      // dialog.
      yield return dialog.GetComponent<MessageDialog>().WaitToRetry();
      Destroy(dialog);
    }

    private void Init(string title, string message)
    {
      Title.text = title;
      Message.text = message;
    }

    public IEnumerator WaitToRetry()
    {
      yield return new WaitUntil(() => isClickedRetry);
    }

    public void OnClickRetry()
    {
      // Setting the flag lets the WaitUntil in WaitToRetry finish on its next check.
      SoundManager.Instance.PlaySE(0);
      isClickedRetry = true;
    }
  }
}
