/*
 * Shows the progress of the data download run by Data.self.updateGame. DataUpdate checks
 * connectivity, asks for confirmation on mobile data, and starts the download with the button
 * disabled. Update then prints the percentage and polls the state until it is fail or success,
 * which stops the spinner and re-enables the button. A tap on the re-enabled button goes to
 * reDownload, which offers a retry after a failure. The isProgressShow flag on the chapter panel
 * tells it to reopen this bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CapterPanel
{
    /// <summary>
    /// 展示dowload的进度条
    /// </summary>
    public class ShowProgress : MonoBehaviour
    {
        public Button Progress;
        public Text ProgressText;
        /// <summary>
        /// True while CheckState should poll; set on enable and cleared once the download ends.
        /// </summary>
        private bool IsChecking = false;

        private IsDownload state;
        private void Awake()
        {
            Progress.GetComponent<Button>().onClick.AddListener(reDownload);
        }
        void Start()
        {

        }

        void OnEnable()
        {
            IsChecking = true;
            state = IsDownload.unDownload;
            Progress.GetComponentInChildren<DoRotate>().enabled = true;

        }

        void OnDisable()
        {
            // While the state is still unDownload the flag stays set, so the chapter panel shows
            // this bar again when re-enabled.
            if (state != IsDownload.unDownload)
            {
                UiMgr.Self.CapterPanelTF.isProgressShow = false;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (Data.self.updateGame.downloadWWW != null)
            {
                // Truncates to a whole percent; progress 0.427 shows 42%.
                ProgressText.text = ((int)(Data.self.updateGame.downloadWWW.progress * 100)).ToString() + "%";
            }
            if (IsChecking)
            {
                CheckState();
            }
        }
        //更新数据
        public void DataUpdate()
        {
            // Hidden first; each branch below either leaves it hidden or re-enables it once the
            // download starts.
            gameObject.SetActive(false);
            if (Application.internetReachability == NetworkReachability.NotReachable) //监测网络是否断开链接
            {
                UiMgr.Self.tipPanel.SetTip("当前没有连接网络，请连接网络后重试！");
                gameObject.SetActive(false);
                return;
            }
            else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                UiMgr.Self.secondSurePanel.gameObject.SetActive(true);
                SecondSure.self.setDownloadByCarrierDataNetwork("当前正在使用数据流量，是否继续下载？", () =>
                {
                    UiMgr.Self.CapterPanelTF.isProgressShow = true;
                    // Disabling the button keeps taps from reaching reDownload until CheckState
                    // re-enables it.
                    Progress.enabled = false;
                    gameObject.SetActive(true);
                    Data.self.updateGame.SetDataUpdate();
                }, () =>
                {
                    gameObject.SetActive(false);
                });
            }
            else
            {
                UiMgr.Self.CapterPanelTF.isProgressShow = true;
                gameObject.SetActive(true);
                Progress.enabled = false;
                Data.self.updateGame.SetDataUpdate();
            }
        }

        public void reDownload()
        {
            if (Data.self.updateGame.isDownload == IsDownload.fail)
            {
                UiMgr.Self.tipMessage.showDownLoadTips("游戏下载失败，是否重新下载?", () =>
                {
                    gameObject.SetActive(false);
                    this.DataUpdate();
                }, () =>
                {
                    gameObject.SetActive(false);
                },
                (() =>
                {
                    gameObject.SetActive(false);
                }));

            }
            else if (Data.self.updateGame.isDownload == IsDownload.success)
            {
                gameObject.SetActive(false);
            }
            // Cleared on every tap, whatever the state.
            UiMgr.Self.CapterPanelTF.isProgressShow = false;
        }

        public void CheckState()
        {
            state = Data.self.updateGame.isDownload;
            if (state != IsDownload.unDownload)
            {
                Progress.GetComponentInChildren<DoRotate>().enabled = false;
            }
            // Any state other than fail or success leaves IsChecking set, so polling continues
            // each frame.
            switch (state)
            {
                case IsDownload.fail:
                    ProgressText.text = "下载\n失败";
                    Progress.enabled = true;
                    IsChecking = false;
                    break;
                case IsDownload.success:
                    ProgressText.text = "下载\n成功";
                    Progress.enabled = true;
                    IsChecking = false;
                    break;
            }
        }
    }
}
