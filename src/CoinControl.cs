/*
 * Runs a coin that, on touching the player, credits coins, currency and score, refreshes the play
 * panel and destroys itself. Awake moves it to the coin layer and stores its spawn point for
 * ResetState. After OnMagnet, it moves toward the player every frame at up to 50 units per second.
 */
using UnityEngine;
using ZPStudio;

public class CoinControl : MonoBehaviour
{
    public AudioClip soundEffect;
    public eCoinType type;
    bool isDeleted;

    public int score;

    private Vector3 startPosition;

    // Use this for initialization


    void Awake()
    {
        this.gameObject.layer = Layer.coinIndex;
        startPosition = transform.position;
    }

    bool isMaget;

    private float moveSpeed = 50f;

    void Update()
    {
        if (isMaget)
        {
            transform.position = Vector3.MoveTowards(transform.position, PlayerControl.self.transform.position, Time.deltaTime * moveSpeed);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only the player collects coins; isDeleted blocks a repeat hit in the same frame, because
        // Destroy only takes effect at the end of the frame.
        if (null == ScoreManager.self || other.gameObject != PlayerControl.self.gameObject || isDeleted)
        {
            return;
        }

        int currencyCount = 0;
        int coinMultiplier = 0;

        // A double-coin tool value of exactly 1 doubles every coin, so a big coin gives 10 * 2 =
        // 20.
        if (1 == GameRecordUtil.GetCurrency(UICurrencyType.Tools4_DoubleCoin))
        {
            coinMultiplier = 2;
        }
        else
        {
            coinMultiplier = 1;
        }

        switch (type)
        {
            case eCoinType.gold:
                ScoreManager.self.Create(coinMultiplier, 1);
                currencyCount = coinMultiplier;
                break;
            case eCoinType.silver:
                ScoreManager.self.Create(coinMultiplier, 2);
                currencyCount = coinMultiplier;
                break;
            case eCoinType.big_coin:
                ScoreManager.self.Create(10 * coinMultiplier, 1);
                currencyCount = 10 * coinMultiplier;
                break;

            // Unknown coin types add no currency but still add score and are destroyed.
            default:
                break;
        }

        NGUITools.PlaySound(soundEffect, GameRecordUtil.EffectVolumn);

        // The same count goes to this run's stats and to the stored currency.
        TmpRecordMgr.Instance.playerStat.Coin += currencyCount;

        GameRecordUtil.AddCurrency(UICurrencyType.Coin, currencyCount, UICurrencyType.None);

        TmpRecordMgr.Instance.playerStat.Score += score;

        PlayPanel.self.isCoinUp = true;
        PlayPanel.self.UpdateUI();

        Destroy(this.gameObject);
        Destroy(this.gameObject.GetComponent<Rigidbody>());
        Destroy(this.gameObject.GetComponent<BoxCollider>());

        isDeleted = true;
    }

    public void ResetState()
    {
        transform.position = startPosition;
        gameObject.SetActive(true);
    }

    private void OnMagnet()
    {
        isMaget = true;
    }
}
