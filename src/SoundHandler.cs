/*
 * Plays sound clips in response to game events. Food use picks the eat, drink or heal sound by
 * tag. Movement start and stop play or stop the walk or run clip. A pose change restarts the
 * movement clip, and a deer death has its own sound.
 */
using UnityEngine;
using CydaFen;

public class SoundHandler : MonoBehaviour
{
    public AudioClip eatClip;
    public AudioClip drinkClip;
    public AudioClip healClip;
    public AudioClip runClip;
    public AudioClip walkClip;
    public AudioClip deerDie;

    /// <summary>
    /// The same key is passed for both walk and run clips.
    /// </summary>
    string SS_playerMove = "playerMove";

    void Start()
    {
        Evt.Ins.AutoRegister(GameEvent.OnPlayerUseSomeThingFromInventory.ToString(), OnPlayerUsedSomething, gameObject);
        Evt.Ins.AutoRegister(GameEvent.AvatarStartPerformMove.ToString(), OnMainPlayerPerformMove, gameObject);
        Evt.Ins.AutoRegister(GameEvent.AvatarStartPerformStop.ToString(), OnMainPlayerStopMove, gameObject);
        Evt.Ins.AutoRegister(GameEvent.UpdatePlayerPose.ToString(), OnUpdatePlayerPose, gameObject);
        Evt.Ins.AutoRegister(GameEvent.OnDeerDie.ToString(), OnDeerDie, gameObject);
    }

    void OnDeerDie(object obj)
    {
        SoundPlayer.Ins.PlaySoundCanbeOverride(deerDie);
    }

    void OnUpdatePlayerPose(object obj)
    {
        // The payload is the run flag; the movement clip restarts only while a move direction is
        // held, so a pose change while standing stays silent.
        bool run = (bool)obj;       

        Vector2 axis = (Vector2)Req.Ins.Get(GameEvent.AskForMainPlayerMoveDir.ToString());
        if (axis != Vector2.zero)
        {
            OnMainPlayerPerformMove(run);
        }
    }

    void OnMainPlayerStopMove(object obj)
    {
        // Stops whichever clip matches the run flag carried by the stop event.
        bool run = (bool)obj;
        if (run)
        {
            SoundPlayer.Ins.StopSound(runClip);
        }
        else
        {
            SoundPlayer.Ins.StopSound(walkClip);
        }
    }

    void OnMainPlayerPerformMove(object obj)
    {
        bool run = (bool)obj;
        if (run)
        {
            SoundPlayer.Ins.PlaySoundCanbeOverride(runClip, true, SS_playerMove);
        }
        else
        {
            SoundPlayer.Ins.PlaySoundCanbeOverride(walkClip, true, SS_playerMove);
        }


    }

    void OnPlayerUsedSomething(object obj)
    {
        ObjID objID = (ObjID)obj;

        // Only items with a FoodCfg make a sound here; the first matching tag wins and other foods
        // stay silent.
        FoodCfg foodCfg = GameUtil.Ins.GetCfg<FoodCfg>(objID);
        if (foodCfg == null)
            return;

        TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(objID);
        if (tagCfg.IsTag<ObjTag>(ObjTag.ConsumeByChew))
        {
            SoundPlayer.Ins.PlaySoundCanbeOverride(eatClip);

        }
        else if (tagCfg.IsTag<ObjTag>(ObjTag.ConsumeByDrink))
        {
            SoundPlayer.Ins.PlaySoundCanbeOverride(drinkClip);
        }
        else if (tagCfg.IsTag<ObjTag>(ObjTag.ConsumeByHeal))
        {
            SoundPlayer.Ins.PlaySoundCanbeOverride(healClip);
        }
    }
}
