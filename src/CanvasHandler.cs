/*
 * On each scene load, shows the third-person view UI in other scenes but hides it in the world
 * map, bootstrap and loading scenes. In the player home scene it also gives the build drag that
 * scene's top-view camera and limit collider.
 */
using TagFrenzy;
using UnityEngine;

public class CanvasHandler : MonoBehaviour
{
    public Transform tpsView;
    public WorldDrag buildDrag;

    // Start is called before the first frame update
    void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnSceneLoaded.ToString(), OnSceneLoaded, gameObject);
    }

    private void OnSceneLoaded(object obj)
    {
        // If tpsView is not assigned yet, the handler calls itself again at the end of the frame
        // and keeps retrying until it is.
        if(tpsView == null)
        {
            StartCoroutine(Utils.WaitForEndOfFrame(() =>
            {
                OnSceneLoaded(obj);
            }));
            return;
        }

        string scnStr = obj as string;

        //NoneTpsView Scene
        tpsView.gameObject.SetActive(false);

        if(scnStr != CydaFen.Const.SCENENAME_WORLDMAP && 
            scnStr != CydaFen.Const.SCENENAME_BOOTSTRAP && 
            scnStr != CydaFen.Const.SCENENAME_LOADING)
        {
            tpsView.gameObject.SetActive(true);
        }

        if(scnStr == CydaFen.Const.SCENENAME_PLAYERHOME)
        {
            // Uses the first object tagged LandBuilder and searches its whole hierarchy by name
            // for the camera and the box collider.
            var landBd = MultiTag.FindGameObjectsWithTags(Tags.LandBuilder, TagMatch.Or)[0].transform;
            buildDrag.camToCrl= Utils.FindDeepChild(landBd, "TopViewCamera").GetComponent<Camera>();
            buildDrag.limitCol = Utils.FindDeepChild(landBd, "LimitCol").GetComponent<BoxCollider>();
        }
    }
}
