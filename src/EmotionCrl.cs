/*
 * Chooses background music from game events. Scene loads, opening the shop and entering build mode
 * push looping base tracks. Player hits push timed overlay tracks. Each track is an EmoteNode in
 * listEmoteNode, and PushToTrack treats the last entry as the track now heard. An overlay
 * remembers the current scene's base node and a minimum duration; a coroutine plays that base node
 * again once the duration passes and drops the overlay from the list. Pushing a base node cancels
 * every overlay timer and clears the list before it plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EmotionCrl : MonoBehaviour
{
    /// <summary>
    /// Clips set in the inspector; each handled scene, the shop, build mode and the two health
    /// bands map to one of them in the handlers below.
    /// </summary>
    public AudioClip windyAmbient;
    public AudioClip shopAmbient;
    public AudioClip buildAmbient;
    public AudioClip horrorAmbient1;
    public AudioClip horrorAmbient2;
    public AudioClip intensityHard;
    public AudioClip intensityMedium;
    public AudioClip worldMapAmbient;
    private const string ambient_slot = "ambient_music";
    /// <summary>
    /// Base node of the current scene, set only by OnSceneLoaded. Overlays created later keep it as
    /// the node to return to, so an overlay pushed while the shop track plays still returns to the
    /// scene track, not the shop one.
    /// </summary>
    private EmoteNode curMapMainNode;
    /// <summary>
    /// Active nodes in push order; the last one is taken as the current track when a new overlay
    /// arrives.
    /// </summary>
    private List<EmoteNode> listEmoteNode = new List<EmoteNode>();
    private string currentSceneName = string.Empty;
    private void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnSceneLoaded.ToString(), OnSceneLoaded, gameObject);
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnPlayerGetHit.ToString(), OnPlayerGetHit, gameObject);
        Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_OpenShop.ToString(), OnInput_OpenShop, gameObject);
        // Closing the store and closing build mode both go through OnBackToMap, which replays the
        // track of the active scene.
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnCloseStoreView.ToString(), OnBackToMap, gameObject);
        Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_CloseBuilMode.ToString(), OnBackToMap, gameObject);
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnPlayerInBuildMode.ToString(), OnPlayerInBuildMode, gameObject);
    }

    private void OnPlayerInBuildMode(object obj)
    {
        PushToTrack(buildAmbient);
    }

    private void OnBackToMap(object obj)
    {
        OnSceneLoaded(SceneManager.GetActiveScene().name);
    }

    private void OnInput_OpenShop(object obj)
    {
        PushToTrack(shopAmbient);
    }

    private void OnPlayerGetHit(object obj)
    {
        // The event payload is expected to be the player's remaining HP as an int.
        int HP = (int)obj;
        float maxHP = GameUtil.Ins.GetCfg<CharacterCfg>(CydaFen.ObjID.MainPlayer).maxHP;
        // maxHP is a float, so this divides as real numbers: 20 of 100 gives 0.2 and picks the
        // hard track; 50 of 100 gives 0.5 and picks the medium one; above 0.6 nothing is pushed.
        float percent = HP / maxHP;
        if (percent <= 0.25f)
        {
            PushToTrack(intensityHard, 12);
        }
        else if (percent <= 0.6f)
        {
            // The medium overlay lists the hard clip as able to interrupt it, so a later hit at
            // 25% or lower stops and removes medium when hard is pushed. The hard overlay has no
            // interrupt list, so no later push removes it.
            PushToTrack(intensityMedium, 12, new List<AudioClip>() { intensityHard });
        }
    }

    private EmoteNode GetExistNodeFor(AudioClip clip)
    {
        // Matches by clip reference; PushToTrack only adds a node when this finds none, so pushes
        // keep at most one node per clip.
        EmoteNode target = listEmoteNode.Find((item) =>
        {
            return item.GetClip() == clip;
        });
        return target;
    }

    /// <summary>
    /// Starts the node's clip looping. For an overlay it also starts the return timer and stores
    /// the coroutine on the node, so Reset and Stop can cancel it.
    /// </summary>
    void Play(EmoteNode soundNode)
    {
        Crl<SoundPlayer>.Ins.PlayMusic(soundNode.GetClip(), true);
        if (!soundNode.IsMainNode())
        {
            Coroutine coroutine = PlayCoroutine(soundNode);
            soundNode.SetCoRoutine(coroutine);
        }
    }

    private Coroutine PlayCoroutine(EmoteNode soundNode)
    {
        // After GetMinDuration seconds the base node plays, which starts no timer of its own, and
        // the overlay leaves the list. Example: a hit at 40% HP pushes medium for 12 seconds; with
        // no further pushes the scene track resumes 12 seconds later.
        Coroutine newCo = StartCoroutine(Utils.WaitFor(soundNode.GetMinDuration(), () =>
        {
            Play(soundNode.GetMainNode());
            listEmoteNode.Remove(soundNode);
        }));
        return newCo;
    }

    void OnSceneLoaded(object obj)
    {
        // Scene names not matched below leave the music and curMapMainNode as they were.
        currentSceneName = obj as string;
        if (currentSceneName == CydaFen.Const.SCENENAME_PLAYERHOME)
        {
            curMapMainNode = PushToTrack(windyAmbient);
        }
        else if (currentSceneName == CydaFen.Const.SCENENAME_WORLDMAP)
        {
            curMapMainNode = PushToTrack(worldMapAmbient);
        }
        else if (currentSceneName == CydaFen.Const.SCENENAME_COUNTRYSIDE)
        {
            curMapMainNode = PushToTrack(horrorAmbient2);
        }
        else if (currentSceneName == CydaFen.Const.SCENENAME_CHURCH)
        {
            curMapMainNode = PushToTrack(horrorAmbient1);
        }
        else if (currentSceneName == CydaFen.Const.SCENENAME_CRASHSITE)
        {
            curMapMainNode = PushToTrack(horrorAmbient2);
        }
    }

    /// <summary>
    /// A minDuration of -1, the default, makes a base node; any other value makes an overlay tied
    /// to curMapMainNode. If no scene has set curMapMainNode yet, that node has no base node and is
    /// handled as a base node. Returns the new node or the one already listed for the clip.
    /// </summary>
    private EmoteNode PushToTrack(AudioClip clip, float minDuration = -1f, List<AudioClip> interuptableClip = null)
    {
        EmoteNode target = GetExistNodeFor(clip);
        if (target == null)
        {
            if (minDuration == -1f)
            {
                target = new EmoteNode(clip);
            }
            else
            {
                target = new EmoteNode(clip, minDuration, curMapMainNode);

                target.SetInteruptableClip(interuptableClip);
            }
            // stop all current music track and remove it
            if (target.IsMainNode())
            {
                foreach (var item in listEmoteNode)
                {
                    Stop(item);
                }
                listEmoteNode.Clear();
            }
            else
            {
                // if something is play, and a new track is added check if the {current} track is interuptable.
                if (listEmoteNode.Count > 0)
                {
                    EmoteNode current = listEmoteNode[listEmoteNode.Count - 1];
                    if (current.CanBeInteruptBy(target))
                    {
                        Stop(current);
                        listEmoteNode.Remove(current);
                    }
                }
            }

            // The new node is appended and played even when the previous one could not be
            // interrupted; being last is what makes it the current track.
            listEmoteNode.Add(target);
            Play(target);
        }
        else
        {
            // the music has been play and is not main music (means we can change duration), so reset the time
            if (!target.IsMainNode())
            {
                // Pushing an overlay that is already playing restarts its timer instead of adding
                // a duplicate; a newer overlay that it may interrupt stops, and its clip plays again.
                Reset(target);
                EmoteNode current = listEmoteNode[listEmoteNode.Count - 1];
                if (current.CanBeInteruptBy(target))
                {
                    Stop(current);
                    listEmoteNode.Remove(current);
                    Crl<SoundPlayer>.Ins.PlayMusic(target.GetClip(), true);
                }
            }
        }
        return target;
    }

    /// <summary>
    /// Cancels the running return timer and starts a fresh one for the full minimum duration.
    /// Example: a second hit 10 seconds into a 12-second overlay makes it end 12 seconds after that
    /// hit.
    /// </summary>
    void Reset(EmoteNode soundNode)
    {
        if (soundNode.IsMainNode())
        {
            return;
        }
        Coroutine currentCoroutine = soundNode.GetCoRoutine();
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }
        soundNode.SetCoRoutine(PlayCoroutine(soundNode));
    }

    /// <summary>
    /// Only cancels an overlay's return timer and does not call the sound player; callers remove
    /// the node and play the next clip themselves.
    /// </summary>
    void Stop(EmoteNode node)
    {
        if (!node.IsMainNode())
        {
            StopCoroutine(node.GetCoRoutine());
        }
    }

    /// <summary>
    /// Pressing H pushes the hard overlay for 5 seconds; pressing M does nothing.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            PushToTrack(intensityHard, 5);
        }
        else if (Input.GetKeyDown(KeyCode.M))
        {
        }
    }

    /// <summary>
    /// A node with a null mainNode is a base node. Otherwise it is an overlay that returns to
    /// mainNode after minDuration seconds; minDuration stays -1 for base nodes.
    /// </summary>
    private class EmoteNode
    {
        AudioClip clip;
        List<AudioClip> listInteruptableClip;
        EmoteNode mainNode;
        Coroutine coRountine;
        float minDuration = -1;

        public EmoteNode(AudioClip clip, float minDuration, EmoteNode mainNode)
        {
            this.clip = clip;
            this.minDuration = minDuration;
            this.mainNode = mainNode;
        }

        public EmoteNode(AudioClip clip)
        {
            this.clip = clip;
        }

        public bool IsMainNode()
        {
            return mainNode == null;
        }

        public float GetMinDuration()
        {
            return minDuration;
        }

        public void SetInteruptableClip(List<AudioClip> listInteruptableClip)
        {
            this.listInteruptableClip = listInteruptableClip;
        }

        public AudioClip GetClip()
        {
            return clip;
        }

        public void SetCoRoutine(Coroutine co)
        {
            coRountine = co;
        }

        public Coroutine GetCoRoutine()
        {
            return coRountine;
        }

        internal EmoteNode GetMainNode()
        {
            return mainNode;
        }

        /// <summary>
        /// Without an interrupt list the node cannot be interrupted by any clip.
        /// </summary>
        public bool CanBeInteruptBy(EmoteNode node)
        {
            return listInteruptableClip != null ? listInteruptableClip.Contains(node.GetClip()) : false;
        }
    }
}
