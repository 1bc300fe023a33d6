/*
 * Holds a simple dialog's OK button and its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogOK : MonoBehaviour
{
    public MButton btnOK;
    public Text content;
}
