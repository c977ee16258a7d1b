/*
 * Runs one combat room. When the player enters its trigger, the doors close, attack mode starts,
 * and enemies spawn wave by wave from child spawn points. Update drives spawning only while the
 * game is running, the player is not changing body, and the live enemy count is under the chapter
 * limit. Once spawning is done and no enemies or bosses remain, the final room declares a win; any
 * other room reopens its doors through a coroutine and sets isModeOver, so it never runs again.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class SceneModePoint : MonoBehaviour
{

    #region Fields

    public GameObject Cullet;
    public AudioClip breakAC;
    public Transform[] DoorTFs;
    public DoorEnum _doorEnum = DoorEnum.Move;
    public EnemyCreatType enemyCreateType;
    public float DoorMoveTime = 0.5f;
    public float DoorMoveLocalY;
    public Transform SpawnPointParentTF;
    public TargetEnum _TargetEnum = TargetEnum.KillAll;
    public bool isEndAttackRoom;
    /// <summary>
    /// Lets scenes and prefabs saved under the EnemyWaves name still load into this field.
    /// </summary>
    [FormerlySerializedAs("EnemyWaves")]
	public Wave[] waves;

    private SpawnPoint[] spawnPoints;
    private bool isModeStart;
    /// <summary>
    /// Seconds left before the next wave in Time mode. It starts at 0, so the first wave spawns on
    /// the first active frame.
    /// </summary>
    private float WaitTime;
    private int CurWaveI;
    private bool isSpawnOver;
    private bool isModeOver;
    private bool isCreatBoss;
    /// <summary>
    /// isCreatingBoss is set as soon as the boss coroutine starts; isCreatBoss is set once the
    /// bosses have actually spawned, about 1.5 seconds later.
    /// </summary>
    private bool isCreatingBoss;

    #endregion Fields

    #region EnumStruct

    [Serializable]
    public class Wave
    {

        #region Fields

        public EnemyClass[] Enemys;
        public BossClass[] BossEnemys;
        public int NextTime;

        #endregion Fields

    }

    [Serializable]
    public class EnemyClass
    {
		#region Fields

        public GameObject Obj;
        public int Num;
        #endregion

    }
    [Serializable]
    public class BossClass
    {
		#region Fields

        public GameObject Obj;
        public AudioClip BossAudio;
        #endregion

    }
    public enum DoorEnum
    {
        Move,
        Light
    }
    public enum EnemyCreatType
    {
        Time,
		Wavs
    }

    public enum TargetEnum
    {
        KillAll,
        KillBoss,
    }
    #endregion EnumStruct

    #region Methods
    void Awake()
    {
        // Every child of SpawnPointParentTF is expected to carry a SpawnPoint, and their count
        // sets the index range used by SetFindSpawnPoint.
        spawnPoints = new SpawnPoint[SpawnPointParentTF.childCount];
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            spawnPoints[i] = SpawnPointParentTF.GetChild(i).GetComponent<SpawnPoint>();
        }
        isCreatBoss = false;
        isCreatingBoss = false;
    }

    void Update()
    {
        if (isModeStart && !isModeOver && !Data.self.isGameOver && !Data.self.isGameWin
            && Player.self.curStateType != Player.StateEnum.ChangeBody
            && Data.self.curAttackModeEnemyNum < ChapterMgr.self.maxEnemyNum)
        {
            if (!isSpawnOver)
            {
                if (enemyCreateType == EnemyCreatType.Time)
                {
                    creatEnemyWithTime();
                }
                else
                {
                    createEnemyWithWaves();
                }
            }
            else
            {
                // The room also ends only while no player skill is running.
                if (Data.self.curAttackModeEnemyNum <= 0 && Data.self.curAttackModeBossEnemyNum <= 0 &&
                    Player.self.curStateType != Player.StateEnum.Skill)
                {

                    if (isEndAttackRoom)
                    {
                        UiMgr.Self.gamePanel.SetShowKillBoss();
                        Data.self.isGameWin = true;
                        Player.self.SetWinState();
                    }
                    else
                    {
                        // Control is taken away here; StartSetPlayerCanControl later switches the
                        // panel back to run mode and reopens the doors.
                        Player.self.IsDisControl = true;
                        StartCoroutine(StartSetPlayerCanControl());
                        isModeOver = true;
                        CameraMgr.self.setAttackCameraDepth(false);
                    }
                }
            }
        }
    }

    void creatEnemyWithTime()
    {
        // Time mode spawns each wave once the previous one's NextTime has passed, but clearing
        // every enemy zeroes the wait, so the next wave comes on the following frame.
        WaitTime -= Tool.deltaTime;
        if (WaitTime <= 0)
        {
            createEnemy();
        }
        else
        {
            if (Data.self.curAttackModeEnemyNum <= 0)
            {
                WaitTime = 0;
            }
        }
    }
    void createEnemyWithWaves()
    {
        // Wave mode ignores NextTime and spawns the next wave only when no regular enemies are
        // alive.
        if (Data.self.curAttackModeEnemyNum <= 0)
        {
            createEnemy();
        }
    }
    void createEnemy()
    {
        if (CurWaveI < waves.Length)
        {
            // In KillBoss mode the last wave first spawns only its bosses; while they live, the
            // index is set back to it below, so its Enemys come again on each later pass.
            // isCreatingBoss keeps the boss coroutine from starting twice.
            if (_TargetEnum == TargetEnum.KillBoss && !isCreatingBoss && CurWaveI == waves.Length - 1)
            {
                StartCoroutine(StartSetBoss(waves[CurWaveI].BossEnemys));
            }
            else
            {
                for (int i = 0; i < waves[CurWaveI].Enemys.Length; i++)
                {
                    for (int j = 0; j < waves[CurWaveI].Enemys[i].Num; j++)
                    {
                        // Each enemy gets its own random spawn point, and a nonzero ForceV3 on
                        // that point launches it as an instant velocity change.
                        SpawnPoint curSpawn = SetFindSpawnPoint();
                        NormalEnemy enemy = Data.self.objectPool.SetSpawn(waves[CurWaveI].Enemys[i].Obj, curSpawn.ThisTF.position,
                            Quaternion.identity, null, true).GetComponent<NormalEnemy>();
                        if (curSpawn.ForceV3 != Vector3.zero)
                        {
                            enemy.thisRigidbody.AddForce(curSpawn.ForceV3, ForceMode.VelocityChange);
                        }
                    }
                }
            }
            WaitTime = waves[CurWaveI].NextTime;
            CurWaveI++;
        }
        else
        {
            if (_TargetEnum == TargetEnum.KillBoss)
            {
                // The boss stage counts as done only after the bosses have spawned and none are
                // alive; checking isCreatBoss keeps the 1.5-second gap before spawning from
                // looking like a kill.
                if (isCreatBoss && Data.self.curAttackModeBossEnemyNum <= 0)
                {
                    isSpawnOver = true;
                }
                else
                {
                    CurWaveI = waves.Length - 1;
                }
            }
            else
            {
                // KillAll finishes only once the last wave has spawned and every enemy and boss is
                // gone.
                if (Data.self.curAttackModeEnemyNum <= 0 && Data.self.curAttackModeBossEnemyNum <= 0)
                {
                    isSpawnOver = true;
                }
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Only the first player contact starts the room; later contacts are ignored.
        if (!isModeStart)
        {
            if (other.gameObject.layer == Data.self.playerLayer)
            {
                StartAttackMode();
            }
        }
    }
    private void StartAttackMode()
    {
        isModeStart = true;
        Data.self.curGameMode = GameMode.Attack;
        UiMgr.Self.gamePanel.SetChangeGamePanel(GameMode.Attack);
        CameraMgr.self.setAttackCameraDepth(true);
        for (int i = 0; i < DoorTFs.Length; i++)
        {
            if (_doorEnum == DoorEnum.Move)
            {
                // Move doors shift by DoorMoveLocalY over DoorMoveTime, and the opposite shift in
                // StartSetPlayerCanControl brings them back; Light doors are simply shown.
                DoorTFs[i].DOLocalMoveY(DoorTFs[i].localPosition.y + DoorMoveLocalY, DoorMoveTime);
            }
            else
            {
                DoorTFs[i].gameObject.SetActive(true);
            }
        }
        UiMgr.Self.gamePanel.StartAttack();
        Player.self.SetState(Player.StateEnum.Move);
    }

    System.Collections.IEnumerator StartSetBoss(BossClass[] BossEnemys)
    {
        // Each boss with a clip plays it right away, before the announcement and the 1.5-second
        // wait.
        for (int i = 0; i < BossEnemys.Length; i++)
        {
            if (BossEnemys[i].BossAudio != null)
            {
                Data.self.SetPlayEffectAC(BossEnemys[i].BossAudio);
            }
        }

        UiMgr.Self.gamePanel.SetShowBossCome();
        isCreatingBoss = true;
        yield return new WaitForSeconds(1.5f);
        // All bosses in the wave share one spawn point, chosen after the wait.
        SpawnPoint curSpawn = SetFindSpawnPoint();
        for (int i = 0; i < BossEnemys.Length; i++)
        {
            NormalEnemy enemy = Data.self.objectPool.SetSpawn(BossEnemys[i].Obj, curSpawn.ThisTF.position, Quaternion.identity, null, false).GetComponent<NormalEnemy>();
            // Unlike regular enemies, the boss is spawned with false and activated only after
            // isBoss is set, then given its boss health bar.
            enemy.isBoss = true;
            enemy.gameObject.SetActive(true);
            if (curSpawn.ForceV3 != Vector3.zero)
            {
                enemy.thisRigidbody.AddForce(curSpawn.ForceV3, ForceMode.VelocityChange);
            }
            enemy.SetUiBossHP();

        }
        isCreatBoss = true;
    }

    public SpawnPoint SetFindSpawnPoint()
    {
        // Random.Range with ints excludes the upper bound, so each index from 0 to Length - 1 is
        // equally likely.
        return spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
    }

    System.Collections.IEnumerator StartSetPlayerCanControl()
    {
        yield return new WaitForSeconds(1);
        // After a one-second pause, this polls every half second while the player is in Skill
        // state, then waits another half second before reopening.
        while (Player.self.curStateType == Player.StateEnum.Skill)
        {
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        UiMgr.Self.gamePanel.SetChangeGamePanel(GameMode.Run);
        UiMgr.Self.gamePanel.showGoNext();

        for (int i = 0; i < DoorTFs.Length; i++)
        {
            if (_doorEnum == DoorEnum.Move)
            {
                DoorTFs[i].DOLocalMoveY(DoorTFs[i].localPosition.y - DoorMoveLocalY, DoorMoveTime);
            }
            else
            {
                // Light doors break instead: the Cullet prefab spawns at each door, breakAC plays
                // once per door, and the door is hidden.
                Data.self.objectPool.SetSpawn(Cullet, DoorTFs[i].position, Quaternion.identity);
                Data.self.SetPlayEffectAC(breakAC);
                DoorTFs[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion Methods
}
