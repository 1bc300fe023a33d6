using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog for a location touched on the world map: its name and picture, the energy a run
/// there costs, one MapPropLine per property, and the walk, run, drive and watch-video buttons,
/// whose actions the world map sets. Made by DialogController.CreateDialogMapInfoView.
/// </summary>
public class MapInfoView : MonoBehaviour
{
    public Text mapName;

    public Image mapSprite;

    public Transform propContainer;

    /// <summary>
    /// Shows the energy that running to this location costs.
    /// </summary>
    public Text runEnergyCost;

    public MButton btnWalk;

    public MButton btnRun;

    public MButton btnDrive;

    public MButton btnWatchVideo;

    /// <summary>
    /// Leaves without travelling.
    /// </summary>
    public MButton btnClose;

    void Start()
    {
        if (btnClose != null)
        {
            btnClose.SetAction((object w) => {
                Close();
            });
        }
    }

    public void SetRunEnergyCost(int energy)
    {
        runEnergyCost.text = energy + string.Empty;
    }

    /// <summary>
    /// Adds a line from the "UI/MapPropLine" prefab (as the older map view does) with the label
    /// and its mark.
    /// </summary>
    public void AddPropName(string label, int mark)
    {
        Object prefab = ResLoader.Ins.Load<Object>("UI/MapPropLine");
        MapPropLine line = (Object.Instantiate(prefab) as GameObject).GetComponent<MapPropLine>();
        Utils.SetParent(line.transform, propContainer);
        line.propName.text = label;
        line.SetMark(mark);
    }

    /// <summary>
    /// Fades out through DialogController when it was shown as a dialog (DialogController gives
    /// its dialogs a CanvasGroup); a view placed by hand, as the older map view does, is simply
    /// destroyed.
    /// </summary>
    public void Close()
    {
        if (GetComponent<CanvasGroup>() != null && DialogController.Ins != null)
        {
            DialogController.Ins.Hide(transform);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
