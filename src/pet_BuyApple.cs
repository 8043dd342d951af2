/*
 * Purchase popup for the fruit items used to hatch pets. The static panelIndex, set through
 * setBuyPanel before the object is enabled, picks which of four sub-panels is visible. It also
 * picks which fruit, amount and coin price buyApple uses. Enabling the object shows that sub-panel
 * and replays the opening tweens. A purchase spends coins, grants the fruit, refreshes the hatch
 * and pet panels when they exist, and closes the popup, which Escape also does.
 */
using UnityEngine;
using ZPStudio;

public class pet_BuyApple : MonoBehaviour {

    public GameObject appleBuy;
    public GameObject center;
    public GameObject backGrand;
    public GameObject[] panel;
    public UILabel coinNum;

    public GameObject buttonBuy;

    public Vector3 rotationFrom;
    public Vector3 scaleFrom;
    public float alphaFrom;
    public float duration;

    /// <summary>
    /// Static so callers can choose the offer before the popup is shown; values 0 to 3 match panel
    /// entries and buyApple cases, and any other value hides every sub-panel and buys nothing.
    /// </summary>
    public static int panelIndex = 0;

    // Use this for initialization
    void Start () {

    }
    
    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            close();
        }
        // Rewritten every frame so a coin change made elsewhere shows at once.
        coinNum.text = "" + GameRecordUtil.GetCurrency(UICurrencyType.Coin);
    }

    void OnEnable()
    {
        // The sub-panel is chosen first; then the inspector start values and durations are copied
        // into the tweens before they restart.
        setPanel();
        setTweenValue();
        playTween();
    }

    public void buyApple()
    {
        // Each offer is fruit type, amount and coin price, e.g. index 1 gives 20 oranges for 2000
        // coins.
        switch (panelIndex)
        {
            case 0:
                startPay(UICurrencyType.Tools1_Apple, 50, 1000);
                break;
            case 1:
                startPay(UICurrencyType.Tools5_Orange, 20, 2000);
                break;
            case 2:
                startPay(UICurrencyType.Tools6_Banana, 20, 4000);
                break;
            case 3:
                startPay(UICurrencyType.Tools7_Watermelon, 10, 10000);
                break;
        }
    }

    private void startPay(UICurrencyType type, int num, int coin)
    {
        // Coins are spent only when the balance covers the whole price; otherwise the coin
        // purchase flow opens and nothing is granted.
        if (GameRecordUtil.GetCurrency(UICurrencyType.Coin) >= coin)
        {
            GameRecordUtil.AddCurrency(UICurrencyType.Coin, -coin, type);
            GameRecordUtil.AddCurrency(type, num);
            showTips(type);
            // The hatch panel's count is refreshed only if that panel exists, and the pet panel's
            // coin label only if it exists and is active.
            if (UIManager.instance.GetPanel("PetHatchPanel") != null)
            {
                PetHatchPanel.self.UpdateNum();
            }
            GameObject go = UIManager.instance.GetPanel("Pet_Panel");
            if (go != null && go.activeSelf)
            {
                go.GetComponent<Pet_Panel>().UpdateCoinNum();
            }
            close();
        }
        else
        {
            GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
        }
    }

    public void showTips(UICurrencyType type)
    {
        // Each fruit type has its own tip key; a type not listed shows no tip.
        switch (type)
        {
            case UICurrencyType.Tools1_Apple:
                UITipsShow.self.showAlertTip("pineapplex50");
                break;
            case UICurrencyType.Tools5_Orange:
                UITipsShow.self.showAlertTip("Strawberryx20");
                break;
            case UICurrencyType.Tools6_Banana:
                UITipsShow.self.showAlertTip("bananax20");
                break;
            case UICurrencyType.Tools7_Watermelon:
                UITipsShow.self.showAlertTip("watermelonx10");
                break;
        }
    }

    public void close()
    {
        // Also clears Pet_Panel's isApplePay flag, which pet_Item sets before opening the hatch
        // panel.
        buttonBuy.SetActive(false);
        UIManager.instance.HidePanel("apple_pay_panel", false);
        Pet_Panel.self.isApplePay = false;
    }

    void setTweenValue()
    {
        center.GetComponent<TweenRotation>().from = rotationFrom;
        center.GetComponent<TweenScale>().from = scaleFrom;
        backGrand.GetComponent<TweenAlpha>().from = alphaFrom;

        center.GetComponent<TweenRotation>().duration = duration;
        center.GetComponent<TweenScale>().duration = duration;
        backGrand.GetComponent<TweenAlpha>().duration = duration;
    }

    void playTween()
    {
        // Each tween is reset before playing so it starts again from its from value on every open.
        center.GetComponent<TweenScale>().ResetToBeginning();
        center.GetComponent<TweenScale>().Play(true);

        center.GetComponent<TweenRotation>().ResetToBeginning();
        center.GetComponent<TweenRotation>().Play(true);

        backGrand.GetComponent<TweenAlpha>().ResetToBeginning();
        backGrand.GetComponent<TweenAlpha>().Play(true);
    }

    public void showButton()
    {
        buttonBuy.SetActive(true);
        buttonBuy.GetComponent<TweenScale>().ResetToBeginning();
        buttonBuy.GetComponent<TweenScale>().Play(true);
    }

    public void resetButton()
    {
        buttonBuy.transform.localScale = new Vector3(1, 1, 1);
    }

    public void setPanel()
    {
        // Exactly the entry at panelIndex is shown, so panel needs at least four entries.
        for (int i = 0; i <= 3; i++)
        {
            if (i == panelIndex)
            {
                panel[i].SetActive(true);
            }
            else
            {
                panel[i].SetActive(false);
            }
        }
    }

    public static void setBuyPanel(int i)
    {
        panelIndex = i;
    }

    public bool JuageNum(int i, int need)
    {
        // Maps a code to a fruit: 1 apple, 2 orange, 3 banana, 10 watermelon; any other code
        // returns false.
        switch (i)
        {
            case 1:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools1_Apple) >= need;
            case 2:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools5_Orange) >= need;
            case 3:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools6_Banana) >= need;
            case 10:
                return GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon) >= need;
        }
        return false;
    }

    void OnDisable()
    {
        // Hidden on disable so the popup opens without it; showButton brings it back with its
        // scale tween.
        buttonBuy.SetActive(false);
    }
}
