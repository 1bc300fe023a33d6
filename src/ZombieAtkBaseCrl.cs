/*
 * Runs zombie attacks on the player's home base. An offline attack turns a damage total into hits
 * on the nearest attackable structures, turning each into rubble at zero HP. An online wave draws
 * a list of zombie IDs for the saved wave level, spawns them once a second and counts deaths. The
 * wave ends when all of them have died, or when the player flees, dies or quits. Ending a wave
 * compares the damage the zombies did with their total HP and moves the saved wave level up or
 * down.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CydaFen;
using Mark = AutoGenManagers<Mapping>;

public class ZombieAtkBaseCrl : MonoBehaviour
{
    /// <summary>
    /// Damage counted for the running wave, from zombie attack events and from offline hits; it is
    /// reset only when a wave starts.
    /// </summary>
    int totalZombieAtkDmg;
    /// <summary>
    /// -1 until an online wave plans its count; a zombie death outside a wave ends nothing, as
    /// EndOfZombieWave only ends a wave that is running.
    /// </summary>
    int totalZSpawnForCurWave = -1;
    int totalZDie;
    int totalZHP;
    /// <summary>
    /// Upper limit on live zombies on the land; Spawn adds none while this many are alive.
    /// </summary>
    int maxSpawnCount = 10;
    List<ObjID> listZToSpawn;
    bool beingAtkAtBase;

    void Start()
    {
        Evt.Ins.AutoRegister(GameEvent.OnZombieOfflineAtk.ToString(), OnZombieOfflineAtk, gameObject);
        Evt.Ins.AutoRegister(GameEvent.Input_ZAtkNow.ToString(), ProcessOnlineZombieAtk, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnZombieOnlineAtk.ToString(), OnZombieOnlineAtk, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnPlayerFleeDefenseBase.ToString(), OnPlayerFleeDefenseBase, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnZombieAktSomeThing.ToString(), OnZombieAtkSomeThing, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnZombieDie.ToString(), OnZombieDie, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnMainPlayerDie.ToString(), OnMainPlayerDie, gameObject);

        Req.Ins.RegisterHandle(GameEvent.AskForBaseBeingAtk.ToString(), OnAskForBaseBeingAtk, gameObject);
    }

    /// <summary>
    /// Dying mid-wave is handled like fleeing: the remaining zombies' damage is applied offline and
    /// the wave ends.
    /// </summary>
    void OnMainPlayerDie(object obj)
    {
        if (beingAtkAtBase)
        {
            OnPlayerFleeDefenseBase(null);
        }
    }

    object OnAskForBaseBeingAtk(object[] data)
    {
        return beingAtkAtBase;
    }

    void OnZombieDie(object obj)
    {
        Debug.Log("on zombie die");
        totalZDie++;
        if (totalZDie >= totalZSpawnForCurWave)
        {
            EndOfZombieWave();
        }
    }

    void EndOfZombieWave()
    {
        if (!beingAtkAtBase)
        {
            return;
        }
        MapSave homeMS = PlayerSave.Ins.GetMapSave(ObjID.PlayerHome);
        int totalBaseHP = 0;
        foreach (BaseSave bs in homeMS.listBaseSave)
        {
            ZombieAtkableCfg cfg = GameUtil.Ins.GetCfg<ZombieAtkableCfg>(bs);
            if (cfg != null)
            {
                int hp = SavePropUtil.Ins.GetHP(bs);
                totalBaseHP += hp;
            }
        }
        // An empty or fully destroyed base lands here too; the wave is over all the same.
        if (totalBaseHP <= 0)
        {
            beingAtkAtBase = false;
            PlayerSave.Ins.SetCurrentZombieWave(1);
            MDebug.Ins.Log("zombie wave lv reset to 1");
            return;
        }

        // The wave level rises, up to maxWaveLv, when zombies dealt at most 30% of their total HP
        // as damage; otherwise it falls, down to 1. Example: totalZHP 200 with 50 damage gives
        // 0.25, so the level rises; 80 damage gives 0.4, so it falls.
        int curWaveLv = PlayerSave.Ins.GetCurrentZombieWave();
        int maxWaveLv = SpawnSettings.Ins.GetMaxZombieWaveLv();
        // totalZHP is set by ProcessOnlineZombieAtk, which started the wave that is ending here.
        float atkRateToMaxPotentialHP = (float)totalZombieAtkDmg / (float)totalZHP;

        //check next wave
        if (atkRateToMaxPotentialHP <= 0.3f)
        {
            if (curWaveLv < maxWaveLv)
            {
                curWaveLv++;
                PlayerSave.Ins.SetCurrentZombieWave(curWaveLv);
            }
        }
        else
        {
            if (curWaveLv > 1)
            {
                curWaveLv--;
                PlayerSave.Ins.SetCurrentZombieWave(curWaveLv);
            }
        }

        Debug.Log("max zombie wave : " + maxWaveLv);
        Debug.Log("curWaveLv : " + curWaveLv);

        beingAtkAtBase = false;
    }

    void OnPlayerFleeDefenseBase(object obj)
    {
        Debug.Log("player flee");
        // Zombies still on the land deal their configured damage as an offline attack before the
        // wave is closed.
        int totalDmg = GetTotalDmgForOfflineZombieAtk();
        ProcessOfflineZombieAtk(totalDmg);
        EndOfZombieWave();
    }

    void OnZombieAtkSomeThing(object obj)
    {
        Transform zombieTF;
        List<Transform> someThings;
        Parser.getZombieAtkSomeThing(obj, out zombieTF, out someThings);
        // The attacking zombie's configured damage is added once per attack event, not the HP its
        // target actually lost.
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand(zombieTF.gameObject);
        DmgCfg dmgCfg = Config.Get<DmgCfg>(bs.objID);
        totalZombieAtkDmg += dmgCfg.dmg;
    }

    /// <summary>
    /// Resets the per-wave counters, the attack damage too, before spawning.
    /// </summary>
    void ProcessOnlineZombieAtk(object wasted)
    {
        beingAtkAtBase = true;
        totalZombieAtkDmg = 0;
        // The list is drawn for the saved wave level, and its length is the number of deaths that
        // ends the wave.
        listZToSpawn = SpawnSettings.Ins.GetListZToSpawn(PlayerSave.Ins.GetCurrentZombieWave());
        totalZSpawnForCurWave = listZToSpawn.Count;
        totalZDie = 0;
        totalZHP = 0;
        // totalZHP sums the max HP of every zombie in the list and is the divisor EndOfZombieWave
        // uses.
        foreach (ObjID objID in listZToSpawn)
        {
            HPConfig cfg = GameUtil.Ins.GetCfg<HPConfig>(objID);
            totalZHP += cfg.maxHP;
        }
        Spawn();
    }

    int GetTotalDmgForOfflineZombieAtk()
    {
        int totalDmg = 0;
        List<LandObj> listLO = LandView.Ins.GetListLandObj();
        foreach (LandObj lo in listLO)
        {
            // Only objects tagged Zombie count, each adding its DmgCfg damage whatever its current
            // HP.
            TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(lo.baseSave);
            if (tagCfg != null && tagCfg.IsTag(ObjTag.Zombie))
            {
                DmgCfg dmgCfg = GameUtil.Ins.GetCfg<DmgCfg>(lo.baseSave);
                totalDmg += dmgCfg.dmg;
            }
        }
        return totalDmg;
    }

    public void ProcessOfflineZombieAtk(int totalDmg)
    {
        // Every hit in this attack is aimed from one random rear cell, so targets fall
        // nearest-first from that point.
        Vector2Int rearCell = LandCrl.Ins.GetRandomRearCell();
        Vector3 pos = LandBuilder.Ins.Get3DPosition(rearCell);
        int loop = 0;

        while (true)
        {
            loop++;
            // The loop stops at 99 hits, logging an error and returning without the save below.
            if (loop == 100)
            {
                Debug.LogError("inf loop in CalculateOfflineZombieAtk");
                return;
            }
            if (totalDmg <= 0)
            {
                break;
            }
            BaseSave targetBS = FindObjToAtk(pos);
            if (targetBS == null)
            {
                break;
            }
            DmgCfg dmgCfg = GameUtil.Ins.GetCfg<DmgCfg>(targetBS);
            int selfDmg = dmgCfg != null ? dmgCfg.dmg : 0;
            int hp = SavePropUtil.Ins.GetHP(targetBS);
            // Example: a budget of 50 against a target with 30 HP and 5 own damage consumes 30 and
            // leaves 50 - 35 = 15; the target drops to 0 and becomes rubble. A next target with 40
            // HP then loses 15, and the budget ends at or below 0.
            int consumeHP = Mathf.Min(hp, totalDmg);
            // A target's own damage drains the budget as well, so armed structures cost the attack
            // more than their HP.
            totalDmg -= consumeHP + selfDmg;
            hp -= consumeHP;
            SavePropUtil.Ins.SetHP(targetBS, hp);
            if (hp == 0)
            {
                LandCrl.Ins.ReplaceLandObj(targetBS, GameUtil.Ins.GetCfg<ZombieAtkableCfg>(targetBS).rubbleID);
            }
            // Only HP actually removed counts toward the wave's damage total.
            totalZombieAtkDmg += consumeHP;
        }
        PlayerSave.Ins.ScheduleSave();
    }

    void OnZombieOfflineAtk(object obj)
    {
        // The event carries a zombie count, which Config.GetOfflineZombieDmg turns into a damage
        // total.
        int nZ = (int)obj;
        int totalDmg = Config.GetOfflineZombieDmg(nZ);
        ProcessOfflineZombieAtk(totalDmg);
    }

    void OnZombieOnlineAtk(object obj)
    {
        ProcessOnlineZombieAtk(null);
    }

    /// <summary>
    /// Keeps calling itself once a second. It stops when the wave is over, the list is empty or the
    /// player is off the home map, and adds at most one zombie per tick while fewer than
    /// maxSpawnCount are alive.
    /// </summary>
    void Spawn()
    {
        if (!beingAtkAtBase || listZToSpawn != null && listZToSpawn.Count <= 0)
        {
            return;
        }
        // nZ counts zombies on the land whose HP is above zero; it also suffixes the new object's
        // name.
        int nZ = 0;
        if (LandCrl.Ins.GetCurrentMapSave().objID != ObjID.PlayerHome)
        {
            return;
        }
        List<LandObj> listLO = LandView.Ins.GetListLandObj();
        foreach (LandObj lo in listLO)
        {
            TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(lo.baseSave);
            if (tagCfg != null && tagCfg.IsTag(ObjTag.Zombie))
            {
                int hp = SavePropUtil.Ins.GetHP(lo.baseSave);
                if (hp > 0)
                {
                    nZ++;
                }
            }
        }
        if (nZ < maxSpawnCount)
        {
            // Takes the last ID from the list, so the list shrinks by one with each spawn.
            ObjID spawnID = GetZAboutToSpawn();
            Vector2Int rearCell = LandCrl.Ins.GetRandomRearCell();
            Vector3 pos = AutoGenManagers<LandCellCrl>.Ins.GetCellPosition(rearCell);
            BaseSave bs = GameUtil.Ins.CreateEmptyBS(spawnID);
            GameObject go = LandView.Ins.CreateGO(bs);
            go.name = spawnID.ToString() + nZ;
            go.transform.position = pos;
            SavePropUtil.Ins.SetZombieAIType(bs, ZombieAIType.Active);
            
            LandView.Ins.NotifyLandObjCrl(go, bs, true);
        }
        StartCoroutine(Utils.WaitFor(1f, () =>
        {
            Spawn();
        }));
    }

    ObjID GetZAboutToSpawn()
    {
        // Pops from the end of the list; Spawn returns early on an empty list before this is
        // reached.
        ObjID z = listZToSpawn[listZToSpawn.Count - 1];
        listZToSpawn.RemoveAt(listZToSpawn.Count - 1);
        return z;
    }

    public BaseSave FindObjToAtk(Vector3 fromPos)
    {
        // Picks the nearest structure by squared distance. It skips structures without a
        // ZombieAtkableCfg, with no HP left, or saved at the origin, and returns null when none
        // qualifies.
        float minDst = float.MaxValue;
        BaseSave bsToAtk = null;
        List<BaseSave> listBS = PlayerSave.Ins.GetMapSave(ObjID.PlayerHome).listBaseSave;
        foreach (BaseSave bs in listBS)
        {
            ZombieAtkableCfg cfg = GameUtil.Ins.GetCfg<ZombieAtkableCfg>(bs);
            if (cfg == null)
            {
                continue;
            }
            int hp = SavePropUtil.Ins.GetHP(bs);
            if (hp <= 0)
            {
                continue;
            }
            Vector3 pos = SavePropUtil.Ins.GetPosition(bs);
            if (pos == Vector3.zero)
            {
                continue;
            }
            float dst = (pos - fromPos).sqrMagnitude;
            if (dst < minDst)
            {
                minDst = dst;
                bsToAtk = bs;
            }
        }
        if (bsToAtk != null)
        {
            Debug.Log("bsToAtk : " + bsToAtk.objID);
        }
        return bsToAtk;
    }

    void OnApplicationQuit()
    {
        // Quitting during a wave settles it as a flight and saves the result to disk and cloud.
        if (beingAtkAtBase)
        {
            OnPlayerFleeDefenseBase(null);
            PlayerSave.Ins.SaveDataToDiskAndClound();
        }
    }

}
