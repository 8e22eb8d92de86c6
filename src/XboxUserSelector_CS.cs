/*
 * Destroys its own GameObject as soon as Awake runs, so the serialized image, name and text fields
 * are never used here.
 */
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class XboxUserSelector_CS : MonoBehaviour {

    [SerializeField] private UnityEngine.UI.Image _userImage;
    [SerializeField] private TextMeshProUGUI _userName;
    [SerializeField] private Text _actionText;

    private void Awake()
    {
        DestroyImmediate(gameObject);
    }
}
