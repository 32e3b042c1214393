/*
 * Keeps the player's energy, gold, diamonds, top three scores and daily video-reward counters in
 * PlayerPrefs. The inter accessor creates the single instance on first use, loads the saved values
 * and resets the daily counters when TimeManger reports a new day. The currency setters clamp
 * negative values to zero and write everything back through Save when the requested value differs.
 * Update refills energy from the elapsed value TimeManger reports, and the rank methods maintain a
 * descending top-three table.
 */
using UnityEngine;
using System.Linq;

public class PlayerDataManger : MonoBehaviour
{
    private static PlayerDataManger _inter;

    private int _energy;
    private int _gold;
    private int _diamond;

    /// <summary>
    /// Top three scores, kept in descending order by SaveRankScore, so index 0 is rank 1.
    /// </summary>
    private int[] _rankScore;

    public const int maxEnergy = 5;
    /// <summary>
    /// Refill interval: one energy unit is granted for each full 60 * 30 = 1800 of TimeManger's
    /// elapsed value.
    /// </summary>
    public const int getEnergyTime = 60 * 30;

    public static PlayerDataManger inter
    {
        get
        {
            // On first use, builds a new GameObject carrying this component, loads its data and
            // marks it to survive scene loads, so later calls return that same instance.
            if (_inter == null)
            {
                var g = new GameObject();
                _inter = g.AddComponent<PlayerDataManger>();
                _inter.Init();
                DontDestroyOnLoad(g);
            }
            return _inter;
        }
    }

    private PlayerNewDayData _playerNewDayData = new PlayerNewDayData();
    public PlayerNewDayData playerNewDayData
    {
        get { return _playerNewDayData; }
    }

    public bool canGetVideoReward
    {
        get
        {
            // True while fewer than 10 video rewards, counting all three kinds together, have been
            // claimed today.
            if (playerNewDayData.getTotal < 10)
                return true;
            else
                return false;
        }
    }

    public class PlayerNewDayData
    {
        public int videoGetDiamond;
        public int videoGetEnergy;
        public int videoGetMoves;

        public int getTotal
        {
            get
            {
                return videoGetDiamond + videoGetEnergy + videoGetMoves;
            }
        }
    }

    public int energy
    {
        get { return _energy; }
        set
        {
            // Raising energy, or spending it from exactly maxEnergy, calls
            // TimeManger.SaveGetEnergyTime.
            if (value > _energy)
                TimeManger.SaveGetEnergyTime();
            else
            {
                if (_energy == maxEnergy)
                    TimeManger.SaveGetEnergyTime();
            }
            // changed compares the raw requested value before clamping, so setting 6 when energy
            // is already 5 still calls Save, even though the stored value stays 5.
            var changed = value != _energy;

            if (value >= 0)
                _energy = value;
            else
                _energy = 0;

            if (_energy > PlayerDataManger.maxEnergy)
                _energy = PlayerDataManger.maxEnergy;

            if (changed)
                Save();
        }
    }

    public bool isFullEnergy
    {
        get
        {
            if (energy >= maxEnergy)
                return true;
            else
                return false;
        }
    }

    public int gold
    {
        get { return _gold; }
        set
        {
            // Gold is clamped at zero like energy but has no upper bound.
            var changed = value != _gold;

            if (value >= 0)
                _gold = value;
            else
                _gold = 0;

            if (changed)
                Save();
        }
    }

    public int diamond
    {
        get { return _diamond; }
        set
        {
            var changed = value != _diamond;

            if (value >= 0)
                _diamond = value;
            else
                _diamond = 0;

            if (changed)
                Save();
        }
    }

    public int[] rankScore
    {
        get { return _rankScore; }
    }

    public void Init()
    {
        Load();

        // On a new day the three video counters are zeroed both in memory and in PlayerPrefs;
        // otherwise today's saved counts are restored.
        if (TimeManger.isNewDay)
        {
            playerNewDayData.videoGetDiamond = 0;
            playerNewDayData.videoGetEnergy = 0;
            playerNewDayData.videoGetMoves = 0;

            PlayerPrefs.SetInt("Player_VideoGetDiamond", 0);
            PlayerPrefs.SetInt("Player_VideoGetEnerg", 0);
            PlayerPrefs.SetInt("Player_VideoGetMoves", 0);
        }
        else
        {
            playerNewDayData.videoGetDiamond = PlayerPrefs.GetInt("Player_VideoGetDiamond");
            playerNewDayData.videoGetEnergy = PlayerPrefs.GetInt("Player_VideoGetEnerg");
            playerNewDayData.videoGetMoves = PlayerPrefs.GetInt("Player_VideoGetMoves");
        }
    }

    public void Load()
    {
        // PlayerPrefs.GetInt returns 0 for keys never written, so a first run starts with no
        // currency and every rank score at 0.
        _energy = PlayerPrefs.GetInt("PlayerEnergy");
        _gold = PlayerPrefs.GetInt("PlayerGold");
        _diamond = PlayerPrefs.GetInt("PlayerDiamond");

        _rankScore = new int[3];
        for (var i = 0; i < 3; i++)
            _rankScore[i] = PlayerPrefs.GetInt("PlayerRank" + (i + 1));
    }

    public int GetRankFromScore(int score)
    {
        // Returns the 1-based position of the first stored score that the given score beats, or 0
        // if it beats none. Example: with the table 500, 300, 100, a score of 350 gives 2, and a
        // score of 500 also gives 2 because a tie does not beat.
        for (int i = 0; i < _rankScore.Length; i++)
            if (score > _rankScore[i])
                return i + 1;

        return 0;
    }
    public int GetScoreFromRank(int rank)
    {
        if (rank > 0 && rank <= _rankScore.Length)
            return _rankScore[rank - 1];
        else
            return 0;
    }

    /// <summary>
    /// Adds the new score to the three stored ones, sorts all four in descending order and keeps
    /// the top three under PlayerRank1 to PlayerRank3. Example: 500, 300, 100 plus 350 becomes 500,
    /// 350, 300.
    /// </summary>
    public void SaveRankScore(int score)
    {
        var scores = _rankScore.ToList();
        scores.Add(score);

        scores = scores.OrderByDescending((p) => p).ToList();

        for (int i = 0; i < 3; i++)
        {
            _rankScore[i] = scores[i];
            PlayerPrefs.SetInt("PlayerRank" + (i + 1), _rankScore[i]);
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("PlayerEnergy", _energy);
        PlayerPrefs.SetInt("PlayerGold", _gold);
        PlayerPrefs.SetInt("PlayerDiamond", _diamond);

        PlayerPrefs.SetInt("Player_VideoGetDiamond", playerNewDayData.videoGetDiamond);
        PlayerPrefs.SetInt("Player_VideoGetEnerg", playerNewDayData.videoGetEnergy);
        PlayerPrefs.SetInt("Player_VideoGetMoves", playerNewDayData.videoGetMoves);
    }

    private void Update()
    {
        // Refill runs only below maxEnergy. All whole intervals that have passed are added at
        // once; for example, an elapsed value of 4000 adds 4000 / 1800 = 2. The total is then
        // capped and the grant time is reset.
        if (inter.energy < maxEnergy)
        {
            if (TimeManger.inter.getLastEnergyTimeSpace > getEnergyTime)
            {
                // Writes the field directly and bypasses the energy setter, so the grant-time
                // reset and Save are done explicitly below.
                _energy += TimeManger.inter.getLastEnergyTimeSpace / getEnergyTime;
                _energy = (_energy > maxEnergy) ? maxEnergy : _energy;

                TimeManger.SaveGetEnergyTime();
                Save();
            }
        }
    }

}
