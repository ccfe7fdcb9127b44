/*
 * Runs the shop screen used before a level. DoInit wires the artifact button, writes the current
 * world's money and the piasters, and subscribes to UserData so both texts stay current. The
 * artifact shop opens and closes through fade coroutines that swap the shop canvas and the start
 * button. StartGame loads TransitionManager's target level.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelShopGUIManager : LocalSingletonBehaviour<LevelShopGUIManager>
{
    [SerializeField]
    private TextMeshProUGUI moneyText;

    [SerializeField]
    private TextMeshProUGUI piastersText;

    [SerializeField]
    private GameObject buttonArtifact;

    [SerializeField]
    private GameObject artifactShopCanvas;

    [SerializeField]
    private Button buttonStart;

    public UnityEngine.Canvas CanvasUI;

    public void DoInit()
    {
        InitButtonArtifact();
        moneyText.text = GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld()).ToString();
        piastersText.text = GlobalSingletonBehaviour<UserData>.I.GetPiasters().ToString();
        GlobalSingletonBehaviour<UserData>.I.OnMoneyChanged += UserData_OnMoneyChanged;
        GlobalSingletonBehaviour<UserData>.I.OnPiastersChanged += UserData_OnPiastersChanged;
    }

    private void InitButtonArtifact()
    {
        buttonArtifact.GetComponent<Button>().onClick.AddListener(OnButtonArtifact);
    }

    private void OnButtonArtifact()
    {
        OpenArtifactShop();
    }

    public void CloseArtifactShop()
    {
        // A request is skipped when the canvas already has the wanted state; the state itself
        // changes only after FadeIn completes.
        if (artifactShopCanvas.activeSelf)
        {
            StartCoroutine(IECloseArtifactShop());
        }
    }

    public void OpenArtifactShop()
    {
        if (!artifactShopCanvas.activeSelf)
        {
            StartCoroutine(IEOpenArtifactShop());
        }
    }

    private IEnumerator IEOpenArtifactShop()
    {
        // The canvas and start button are swapped between FadeIn and FadeOut, so only one of the
        // two is active at a time.
        yield return LocalSingletonBehaviour<FadeManager>.I.FadeIn(3);

        artifactShopCanvas.gameObject.SetActive(true);
        buttonStart.gameObject.SetActive(false);

        yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3);

        // Posted only after FadeOut has finished; closing the shop posts no notification.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnEnterInArtifactShop");
    }

    private IEnumerator IECloseArtifactShop()
    {
        yield return LocalSingletonBehaviour<FadeManager>.I.FadeIn(3);

        artifactShopCanvas.gameObject.SetActive(false);
        buttonStart.gameObject.SetActive(true);

        yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3);
    }

    private void UserData_OnMoneyChanged()
    {
        // OnMoneyChanged carries no value, so the current world's money is read again from
        // UserData.
        moneyText.text = GlobalSingletonBehaviour<UserData>.I.GetMoney(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld()).ToString();
    }

    private void UserData_OnPiastersChanged(int piasters)
    {
        piastersText.text = piasters.ToString();
    }

    public void StartGame()
    {
        // Loads TransitionManager.TargetLevel with all three flags false.
        GlobalSingletonBehaviour<TransitionManager>.I.LoadLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel, false, false, false);
    }

    public override void DoDestroy()
    {
        base.DoDestroy();
        // Both UserData subscriptions made in DoInit are removed after the base teardown; the
        // artifact button listener is not removed here.
        GlobalSingletonBehaviour<UserData>.I.OnMoneyChanged -= UserData_OnMoneyChanged;
        GlobalSingletonBehaviour<UserData>.I.OnPiastersChanged -= UserData_OnPiastersChanged;
    }

    public void ButtonPauseClicked()
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "PausePanel");
        LocalSingletonBehaviour<GameTimer>.I.IsPause = true;
    }
}
