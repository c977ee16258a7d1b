/*
 * Shows a loading screen for a scene change. Enabling the panel resets the bar and percent label
 * to zero and stops the bgAS and speakAS audio sources on Data.self; a caller then runs one of the
 * StartLoadScene coroutines. Both overloads start the load and raise the bar toward the reported
 * progress by 0.01 per frame. Once loading is done they drive the bar to full and then hide the
 * panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LoadPanel : MonoBehaviour {
    //提示文本
    public Text TipText;
    [TextArea(1, 2)]
    public string[] TipStrings;
    public Image progaressIma;
    public Text ProgressText;

    void OnEnable () {
        progaressIma.fillAmount = 0;
        ProgressText.text = 0 + "%";
        Data.self.bgAS.Stop();
        Data.self.speakAS.Stop();
    }
    void OnDisable () {}
    void Start () {}
    public IEnumerator StartLoadScene(int sceneI)
    {
        
        // DisplayProgress is what the bar shows and ToProgress is the last value read from the
        // load, so the bar climbs 1% per frame instead of jumping. For example, a read of 0.5
        // takes about 50 frames to catch up before progress is read again.
        float DisplayProgress = 0;
        float ToProgress = 0;
        yield return new WaitForEndOfFrame ();
        AsyncOperation SceneAsyncOperation = new AsyncOperation ();
        SceneAsyncOperation = Application.LoadLevelAsync (sceneI);
        while (!SceneAsyncOperation.isDone)//这里可以得到当前加载的进度 
        {
            ToProgress = SceneAsyncOperation.progress;
            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.01f;
                progaressIma.fillAmount = DisplayProgress;
                ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";
                yield return null;
            }
            yield return null;
        }
        // After the load reports done, the bar is stepped the rest of the way to 1 before the
        // panel is hidden.
        ToProgress = 1;
        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.01f;
            progaressIma.fillAmount = DisplayProgress;
            ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";
            yield return null;
        }
        gameObject.SetActive(false);

    }
    public IEnumerator StartLoadScene(string sceneStr)
    {
        
        float DisplayProgress = 0;
        float ToProgress = 0;
        yield return new WaitForEndOfFrame ();
        AsyncOperation SceneAsyncOperation = new AsyncOperation ();
        SceneAsyncOperation = Application.LoadLevelAsync (sceneStr);
        while (!SceneAsyncOperation.isDone)//这里可以得到当前加载的进度 
        {
            ToProgress = SceneAsyncOperation.progress;
            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.01f;
                progaressIma.fillAmount = DisplayProgress;
                ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";
                yield return null;
            }
            yield return null;
        }
        ToProgress = 1;
        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.01f;
            progaressIma.fillAmount = DisplayProgress;
            ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";
            yield return null;
        }
        gameObject.SetActive(false);

    }
}
