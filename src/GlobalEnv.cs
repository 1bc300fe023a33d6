using UnityEngine;
using TagFrenzy;

/// <summary>
/// References to the persistent UI: the master canvas, the curtain shown behind dialogs and the
/// first UI layer (views such as the world map are put there). Fields left empty in the scene are
/// filled by Cache, on Start (the persistent objects are all created by then) and again at boot.
/// </summary>
public class GlobalEnv : MonoBehaviour
{
    static GlobalEnv ins;

    /// <summary>
    /// The instance that woke up, else the first active one in the scene (null when none).
    /// </summary>
    public static GlobalEnv Ins
    {
        get
        {
            if (ins == null)
            {
                ins = FindObjectOfType<GlobalEnv>();
            }
            return ins;
        }
    }

    public const string DialogCurtainName = "DialogCurtain";
    public const string Layer1Name = "Layer1";

    public Transform masterCanvas;
    public Transform dialogCurtain;
    public Transform layer1;

    void Awake()
    {
        ins = this;
    }

    void Start()
    {
        Cache();
    }

    /// <summary>
    /// Fills the references not set yet: masterCanvas is the first MasterCanvas-tagged object,
    /// dialogCurtain and layer1 its descendants named DialogCurtain and Layer1.
    /// </summary>
    public void Cache()
    {
        if (masterCanvas == null)
        {
            var canvases = MultiTag.FindGameObjectsWithTags(Tags.MasterCanvas, TagMatch.Or);
            if (canvases.Count > 0)
            {
                masterCanvas = canvases[0].transform;
            }
        }
        if (masterCanvas == null)
        {
            return;
        }
        if (dialogCurtain == null)
        {
            dialogCurtain = Utils.FindDeepChild(masterCanvas, DialogCurtainName);
        }
        if (layer1 == null)
        {
            layer1 = Utils.FindDeepChild(masterCanvas, Layer1Name);
        }
    }
}
