/*
 * Spawns the enemies for one level: LoadData reads the shared static level and picks a spawn point
 * for its game mode, then StartGame starts a wave timer that moves through the level's waves and,
 * once, starts a spawn loop that creates one randomly chosen monster per tick. Each loop is a
 * coroutine that waits, pauses while the GameController state is LevelUp, and starts itself again
 * only while the state is Play. Special waves and a boss wave run beside the normal loop, each
 * with its own started and ended flags. Setting bossCreated stops the normal wave timer and spawn
 * loop from starting themselves again.
 */
using UnityEngine;
using System.Collections;

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Starts at -1 so the first WaitNextWave step moves it to wave 0 before any monster is
    /// spawned.
    /// </summary>
    private int curWave = -1;

    public GameObject[] monsterPrefabs;
    /// <summary>
    /// Delay before the next wave step. The first step waits 4 seconds, or 20 in Defense mode;
    /// after that each step waits the current wave's duration.
    /// </summary>
    private float timeWait = 4;
    /// <summary>
    /// Makes sure WaitNextWave starts the spawn loop only once, not once per wave.
    /// </summary>
    private bool isStartCreate = false;

    private Vector3 originalPos; //vi tri xuat phat cua quai
    private Vector3 tutorialPos;
    /// <summary>
    /// Spawn points picked by LoadData: Protect uses protectPos, Defense uses defensePos, and
    /// Normal and Boss use normalPos.
    /// </summary>
    public Vector3 normalPos, protectPos, defensePos;

    /// <summary>
    /// Sum of every wave duration, built only in Defense mode. LoadData adds to it and does not set
    /// it to zero first, so it keeps growing if LoadData runs more than once.
    /// </summary>
    private float totalTimeDefense = 0;

    /// <summary>
    /// Each special wave has a started flag that blocks a second start and an ended flag that stops
    /// its spawn loop. There are two separate pairs, one for each special wave method.
    /// </summary>
    private bool specialWaveStarted = false;
    private bool specialWaveEnd = false;

    private bool specialWaveStarted_10 = false;
    private bool specialWaveEnd_10 = false;

    public bool bossCreated = false;
    public GameObject warningBoss;

    #region Singleton

    /// <summary>
    /// Static, so the chosen level is kept across scene objects. LoadData only falls back to level
    /// 1 when nothing has been set here before.
    /// </summary>
    public static DLevel level = null;

    private static LevelController _instance;

    public static LevelController instance
    {
        get
        {
            // Found on first access and cached. It stays null if no LevelController exists in the
            // scene.
            if (_instance == null)
            {
                _instance = FindObjectOfType<LevelController>();
            }

            return _instance;
        }
    }

    #endregion

    //Load level khi start game
    public void LoadData()
    {
        // Resets the wave flags so that special waves and a boss can run again in the new game.
        specialWaveStarted = false;
        specialWaveEnd_10 = false;
        specialWaveStarted_10 = false;
        specialWaveEnd = false;
        bossCreated = false;

        if (LevelController.level == null)
        {
            LevelController.level = DataManager.levelManager.GetLevel(1);
        }

        // Must run before the mode switch below, which reads the game mode and wave list from the
        // loaded data.
        level.LoadDataFromFile();

        switch (level.GetGameMode())
        {
            case DLevel.GameMode.Protect:
                {
                    originalPos = protectPos;
                    break;
                }
            case DLevel.GameMode.Defense:
                {
                    originalPos = defensePos;
                    // Defense gives a 20 second delay before the first wave step instead of 4.
                    timeWait = 20;

                    //tinh tong time
                    foreach (DWave wave in level.GetListWave())
                    {
                        totalTimeDefense += wave.GetDuration();
                    }

                    break;
                }
            case DLevel.GameMode.Normal:
            case DLevel.GameMode.Boss:
                {
                    originalPos = normalPos;
                    break;
                }
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void StartGame()
    {
        // Only the wave timer is started here. It starts the spawn loop itself after its first
        // wait.
        StartCoroutine(WaitNextWave());
    }

    //Dem thoi gian 1 dot (wave) 
    private IEnumerator WaitNextWave()
    {
        // For three waves, curWave goes -1→0→1→2 on successive steps and then stays at 2. The last
        // wave's duration is then used as the delay from that point on.
        yield return new WaitForSeconds(timeWait);

        //Load data
        if (curWave < level.GetListWave().Count - 1)
        {
            curWave++;
            timeWait = level.GetWave(curWave).GetDuration();
        }

        if (!isStartCreate)
        {
            // Started after curWave has been advanced, because the spawn loop reads the wave at
            // this.curWave.
            StartCoroutine(WaitCreateMonster());

            isStartCreate = true;
        }

        //wait levelup
        if (GameController.instance.state == GameController.State.LevelUp)
        {
            // Checks every 0.5 seconds until the level-up state ends, so waves do not move on
            // during a level-up.
            while (true)
            {
                yield return new WaitForSeconds(0.5f);

                if (GameController.instance.state != GameController.State.LevelUp)
                {
                    break;
                }
            }
        }

        // If the game is in any state other than Play, or a boss exists, the timer chain ends here
        // for good. Only another StartGame call restarts it.
        if (GameController.instance.state == GameController.State.Play && bossCreated == false)
        {
            StartCoroutine(WaitNextWave());
        }
    }

    //Dem thoi gian tao quai
    private IEnumerator WaitCreateMonster()
    {
        ///Load data
        DWave curWave = level.GetWave(this.curWave);

        // Whole-number Random.Range leaves out the upper bound, so this draws 0 to 100. The
        // monster rates are added up in order, and the first monster whose running total reaches
        // the draw is spawned. With rates 30 and 70 and a draw of 45: 30 is too low, 100 is
        // enough, so the second monster spawns. If all the rates add up to less than the draw,
        // nothing spawns on this tick.
        int rndMon = Random.Range(0, 101);
        int rateMonster = 0;
        for (int i = 0; i < curWave.GetIdMonsters().Length; ++i)
        {
            rateMonster += curWave.GetRateMonster(i);
            if (rndMon <= rateMonster)
            {
                // Monster ids start at 1, so prefab index id - 1 is used. Id 1 gives
                // monsterPrefabs[0].
                GameObject zomb = Instantiate(monsterPrefabs[curWave.GetIdMonster(i) - 1], originalPos, monsterPrefabs[curWave.GetIdMonster(i) - 1].transform.rotation) as GameObject;

                DMonster monInfo = DataManager.monsterManager.GetMonsterById(curWave.GetIdMonsters()[i]);
                // Hp, attack, money and exp depend on the wave's level for this monster. Range,
                // speed and delay come only from the monster itself.
                zomb.GetComponent<CharState>().LoadInfo(monInfo.GetHp(curWave.GetLvMonster(i)), monInfo.GetRange(),
                                                        monInfo.GetSpeed(), 0, monInfo.GetDelay(),
                                                        monInfo.GetAtk(curWave.GetLvMonster(i)), 0,
                                                        monInfo.GetMoney(curWave.GetLvMonster(i)), monInfo.GetExp(curWave.GetLvMonster(i)));

                zomb.GetComponent<CharState>().ConfigPosition();

                break;
            }
        }

        // The wave is read again here instead of using the local variable, so a wave change during
        // the spawn can already affect this delay.
        yield return new WaitForSeconds(Random.Range(level.GetWave(this.curWave).GetTimeCreateMin(),
                                                                                    level.GetWave(this.curWave).GetTimeCreateMax()));

        //wait if levelup
        if (GameController.instance.state == GameController.State.LevelUp)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);

                if (GameController.instance.state != GameController.State.LevelUp)
                {
                    break;
                }
            }
        }

        if (GameController.instance.state == GameController.State.Play && bossCreated == false)
        {
            switch (level.GetGameMode())
            {
                case DLevel.GameMode.Defense:
                    {
                        // In Defense mode the loop also stops once the GameController reports that
                        // the defense time is over.
                        if (!GameController.instance.IsEndTimeDefense())
                        {
                            StartCoroutine(WaitCreateMonster());
                        }
                        break;
                    }
                case DLevel.GameMode.Normal:
                case DLevel.GameMode.Protect:
                case DLevel.GameMode.Boss:
                    {
                        StartCoroutine(WaitCreateMonster());
                        break;
                    }
            }
        }
    }

    public void CreateAzombie()
    {
            // Uses a fixed position and monster id 1 at level 1. Unlike the wave spawns, it skips
            // ConfigPosition.
            tutorialPos = new Vector3(580,-2,0);
            GameObject zomb = Instantiate(monsterPrefabs[0], tutorialPos, monsterPrefabs[0].transform.rotation) as GameObject;
            DMonster monInfo = DataManager.monsterManager.GetMonsterById(1);
            zomb.GetComponent<CharState>().LoadInfo(monInfo.GetHp(1), monInfo.GetRange(),
                                                        monInfo.GetSpeed(), 0, monInfo.GetDelay(),
                                                        monInfo.GetAtk(1), 0,
                                                        monInfo.GetMoney(1), monInfo.GetExp(1));
    }

    //Bat dau dot tan cong dac biet
    public void StartSpecialWave()
    {
        // Blocks a second start, so one call to StartSpecialWave gives one warning and one pair of
        // coroutines.
        if (specialWaveStarted)
            return;

        GameController.instance.warningEffect.StartWarning();

        specialWaveStarted = true;

        // The spawn loop and the end timer run side by side. The loop stops on its next check
        // after the end timer sets specialWaveEnd.
        StartCoroutine(WaitCreateSpecialWaveMonster());
        StartCoroutine(WaitEndSpecialWave());
    }

    private IEnumerator WaitCreateSpecialWaveMonster()
    {
        ///Load data
        DWave cWave = level.GetSpecialWave();

        // Picks a monster with the same running-total draw as WaitCreateMonster, but from the
        // level's special wave.
        int rndMon = Random.Range(0, 101);
        int rateMonster = 0;
        for (int i = 0; i < cWave.GetIdMonsters().Length; ++i)
        {
            rateMonster += cWave.GetRateMonster(i);
            if (rndMon <= rateMonster)
            {
                GameObject zomb = Instantiate(monsterPrefabs[cWave.GetIdMonster(i) - 1], originalPos, monsterPrefabs[cWave.GetIdMonster(i) - 1].transform.rotation) as GameObject;

                DMonster monInfo = DataManager.monsterManager.GetMonsterById(cWave.GetIdMonsters()[i]);
                zomb.GetComponent<CharState>().LoadInfo(monInfo.GetHp(cWave.GetLvMonster(i)), monInfo.GetRange(),
                                                        monInfo.GetSpeed(), 0, monInfo.GetDelay(),
                                                        monInfo.GetAtk(cWave.GetLvMonster(i)), 0,
                                                        monInfo.GetMoney(cWave.GetLvMonster(i)), monInfo.GetExp(cWave.GetLvMonster(i)));
                zomb.GetComponent<CharState>().ConfigPosition();
                break;
            }
        }

        yield return new WaitForSeconds(Random.Range(cWave.GetTimeCreateMin(), cWave.GetTimeCreateMax()));

        //wait if levelup
        if (GameController.instance.state == GameController.State.LevelUp)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);

                if (GameController.instance.state != GameController.State.LevelUp)
                {
                    break;
                }
            }
        }

        // Does not check bossCreated, so a special wave keeps spawning after the boss appears
        // until its duration runs out.
        if (!specialWaveEnd && GameController.instance.state == GameController.State.Play)
        {
            switch (level.GetGameMode())
            {
                case DLevel.GameMode.Defense:
                    {
                        if (!GameController.instance.IsEndTimeDefense())
                        {
                            StartCoroutine(WaitCreateSpecialWaveMonster());
                        }
                        break;
                    }
                case DLevel.GameMode.Normal:
                case DLevel.GameMode.Protect:
                case DLevel.GameMode.Boss:
                    {
                        StartCoroutine(WaitCreateSpecialWaveMonster());
                        break;
                    }
            }
        }
    }

    private IEnumerator WaitEndSpecialWave()
    {
        // The special wave lasts for its duration, counted from its start.
        yield return new WaitForSeconds(level.GetSpecialWave().GetDuration());

        specialWaveEnd = true;
    }

    /// <summary>
    /// Runs the same special wave data as StartSpecialWave but with its own flags, so both can be
    /// active at once.
    /// </summary>
    public void StartSpecialWave10()
    {
        if (specialWaveStarted_10)
            return;

        GameController.instance.warningEffect.StartWarning();

        specialWaveStarted_10 = true;

        StartCoroutine(WaitCreateSpecialWaveMonster10());
        StartCoroutine(WaitEndSpecialWave10());
    }

    private IEnumerator WaitCreateSpecialWaveMonster10()
    {
        ///Load data
        DWave cWave = level.GetSpecialWave();

        int rndMon = Random.Range(0, 101);
        int rateMonster = 0;
        for (int i = 0; i < cWave.GetIdMonsters().Length; ++i)
        {
            rateMonster += cWave.GetRateMonster(i);
            if (rndMon <= rateMonster)
            {
                GameObject zomb = Instantiate(monsterPrefabs[cWave.GetIdMonster(i) - 1], originalPos, monsterPrefabs[cWave.GetIdMonster(i) - 1].transform.rotation) as GameObject;

                DMonster monInfo = DataManager.monsterManager.GetMonsterById(cWave.GetIdMonsters()[i]);
                zomb.GetComponent<CharState>().LoadInfo(monInfo.GetHp(cWave.GetLvMonster(i)), monInfo.GetRange(),
                                                        monInfo.GetSpeed(), 0, monInfo.GetDelay(),
                                                        monInfo.GetAtk(cWave.GetLvMonster(i)), 0,
                                                        monInfo.GetMoney(cWave.GetLvMonster(i)), monInfo.GetExp(cWave.GetLvMonster(i)));
                zomb.GetComponent<CharState>().ConfigPosition();
                break;
            }
        }

        // The upper bound is doubled, so on average this variant spawns more slowly than the
        // normal special wave.
        yield return new WaitForSeconds(Random.Range(cWave.GetTimeCreateMin(), cWave.GetTimeCreateMax()*2));

        //wait if levelup
        if (GameController.instance.state == GameController.State.LevelUp)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);

                if (GameController.instance.state != GameController.State.LevelUp)
                {
                    break;
                }
            }
        }

        if (!specialWaveEnd_10 && GameController.instance.state == GameController.State.Play)
        {
            switch (level.GetGameMode())
            {
                case DLevel.GameMode.Defense:
                    {
                        if (!GameController.instance.IsEndTimeDefense())
                        {
                            StartCoroutine(WaitCreateSpecialWaveMonster10());
                        }
                        break;
                    }
                case DLevel.GameMode.Normal:
                case DLevel.GameMode.Protect:
                case DLevel.GameMode.Boss:
                    {
                        StartCoroutine(WaitCreateSpecialWaveMonster10());
                        break;
                    }
            }
        }
    }

    private IEnumerator WaitEndSpecialWave10()
    {
        yield return new WaitForSeconds(level.GetSpecialWave().GetDuration());

        specialWaveEnd_10 = true;
    }

    public void CreateBoss()
    {
        // The boss id also gives its prefab (id - 1) and its data, and its stats use the level's
        // boss level.
        int idBoss = level.GetIdBoss();

        GameObject zomb = Instantiate(monsterPrefabs[idBoss - 1], originalPos,
                        monsterPrefabs[idBoss - 1].transform.rotation) as GameObject;

        DMonster bossInfo = DataManager.monsterManager.GetMonsterById(idBoss);
        CharState charState = zomb.GetComponent<CharState>();
        int lvBoss = level.GetLevelBoss();
        charState.LoadInfo(bossInfo.GetHp(lvBoss), bossInfo.GetRange(),
                            bossInfo.GetSpeed(), 0, bossInfo.GetDelay(),
                            bossInfo.GetAtk(lvBoss), 0,
                            bossInfo.GetMoney(lvBoss), bossInfo.GetExp(lvBoss));
        charState.ConfigPosition();
        // The boss wave escort is spawned right after the boss. The flag is set after that, and it
        // stops the normal wave timer and spawn loop at their next checks.
        charState.StartBossWave();
        CreateBossWaveMonster();
        bossCreated = true;

        GameController.instance.warningEffect.StartWarning();
    }

    /// <summary>
    /// Spawns every entry of the boss wave at once, one of each, with no random draw. It also shows
    /// the boss warning banner.
    /// </summary>
    public void CreateBossWaveMonster()
    {
        StartWarningBossWay();
        DWave bossWave = level.GetBossWave();
        for (int i = 0; i < bossWave.GetIdMonsters().Length; ++i)
        {
            GameObject zomb = Instantiate(monsterPrefabs[bossWave.GetIdMonster(i) - 1], originalPos, monsterPrefabs[bossWave.GetIdMonster(i) - 1].transform.rotation) as GameObject;

            DMonster monInfo = DataManager.monsterManager.GetMonsterById(bossWave.GetIdMonsters()[i]);
            CharState monsterState = zomb.GetComponent<CharState>();
            monsterState.LoadInfo(monInfo.GetHp(bossWave.GetLvMonster(i)), monInfo.GetRange(),
                                                    monInfo.GetSpeed(), 0, monInfo.GetDelay(),
                                                    monInfo.GetAtk(bossWave.GetLvMonster(i)), 0,
                                                    monInfo.GetMoney(bossWave.GetLvMonster(i)), monInfo.GetExp(bossWave.GetLvMonster(i)));
            monsterState.ConfigPosition();
        }
    }

    public void ChangeTeammateToMonster(Vector3 posMonster)
    {
        DWave bossWave = level.GetBossWave();
        // Starts at 1 and goes up to the highest monster level in the boss wave. The new monster
        // always uses id 1 at that level.
        int maxLv = 1;
        int idMonster = 1;
        for (int i = 0; i < bossWave.GetIdMonsters().Length; ++i)
        {
            if (maxLv < bossWave.GetLvMonster(i))
            {
                maxLv = bossWave.GetLvMonster(i);
            }
        }
        
        // Keeps the spawn at least 50 units right of the main character's anchor. With the anchor
        // at x=100 and a requested x of 120, the monster appears at x=150.
        if(posMonster.x <= MainCharacter.instance.anchor.position.x+50){
            posMonster = new Vector3(MainCharacter.instance.anchor.position.x+50 ,posMonster.y, posMonster.z);
        }
        GameObject zomb = Instantiate(monsterPrefabs[idMonster-1 ], posMonster, monsterPrefabs[idMonster-1].transform.rotation) as GameObject;

        DMonster monInfo = DataManager.monsterManager.GetMonsterById(idMonster);
        CharState monsterState = zomb.GetComponent<CharState>();
        monsterState.LoadInfo(monInfo.GetHp(maxLv), monInfo.GetRange(),
                                                monInfo.GetSpeed(), 0, monInfo.GetDelay(),
                                                monInfo.GetAtk(maxLv), 0,
                                                monInfo.GetMoney(maxLv), monInfo.GetExp(maxLv));
        // Uses a different position setup than the wave spawns, because this monster appears at a
        // given spot and not at the spawn origin.
        monsterState.ConfigPositionChangeTeammate();
    }

    /// <summary>
    /// Only has a value in Defense mode, filled by LoadData.
    /// </summary>
    public float GetTotalTimeDefense()
    {
        return totalTimeDefense;
    }

    public void StartWarningBossWay()
    {
        // Shows the boss warning object for 3 seconds, then WaitEndWarningBoss hides it.
        warningBoss.gameObject.SetActive(true);

        StartCoroutine(WaitEndWarningBoss());
    }

    private IEnumerator WaitEndWarningBoss()
    {
        yield return new WaitForSeconds(3f);

        warningBoss.gameObject.SetActive(false);
    }
}
