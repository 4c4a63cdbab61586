/*
 * Holds one run's tallies for the settlement screen: coins, silver and copper coins, distance,
 * kills, lucky coins and pet fragments. Coins only grow through AddCoin, while the other counts
 * can be set freely. Clear zeroes the counters but leaves isRewardTime as it was.
 */
using UnityEngine;

public class SettlementData
{
    public int coins { get; private set; }

    private bool _isRewardTime = false;

    public bool isRewardTime
    {
        get { return _isRewardTime; }
        set
        {
            _isRewardTime = value;
            // Every assignment counts as an entry, including setting false or setting the same
            // value again.
            _enterRewardTimes++;
        }
    }

    private int _coinsForReward = 0;
    private int _enterRewardTimes = 0;

    /// <summary>
    /// 加金币的时候调用这个函数
    /// </summary>
    public void AddCoin(int value)
    {
        coins += value;
    }

    public int silverCoins { get; set; } //银币

    public int copperCoins { get; set; } //铜板

    public int meters { get; set; } //米数

    public int monsters { get; set; } //杀掉的怪物数量

    public int luckyCoins { get; set; } //吉兆金币

    public int petDebris { get; set; } //珍兽碎片

    /// <summary>
    /// 结算界面初始化
    /// </summary>
    public void Clear()
    {
        coins = 0;
        _coinsForReward = 0;
        _enterRewardTimes = 0;
        silverCoins = 0;
        copperCoins = 0;
        meters = 0;
        monsters = 0;
        luckyCoins = 0;
        petDebris = 0;
    }
}
