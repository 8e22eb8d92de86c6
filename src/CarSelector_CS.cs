/*
 * Tracks which indicator image in a row is selected and whether the selector is open. Set jumps to
 * any index and shows or hides the canvas group. SetPrevious and SetNext step by one only while
 * open, clamping at both ends instead of wrapping. Every change goes through SetSelected, which
 * recolours the label and toggles the first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSelector_CS : MonoBehaviour {
    [SerializeField]
    private Image[] _indicators;

    private int _currentID;
    private bool _isOpen;

    public bool IsOpen {
        get { return _isOpen; }
    }

    public void Set(int id, bool isOpen) {
        _isOpen = isOpen;
        // The old indicator is cleared before _currentID changes, and id must be a valid index or
        // the array lookup throws.
        _indicators[_currentID].SetSelected(false);
        _currentID = id;
        _indicators[id].SetSelected(true);
        if (isOpen) {
            this.GetComponent<CanvasGroup>().ActivateCanvas();
        } else {
            this.GetComponent<CanvasGroup>().DeactivateCanvas();

        }
    }

    public void SetPrevious() {
        if (!_isOpen) return;

        if (_currentID > 0) {
            _indicators[_currentID].SetSelected(false);
            _currentID -= 1;
            _indicators[_currentID].SetSelected(true);
        }
    }

    public void SetNext() {
        if (!_isOpen) return;

        // With three indicators and _currentID at 2 this test fails, so the selection stays on the
        // last one.
        if (_currentID < _indicators.Length - 1) {
            _indicators[_currentID].SetSelected(false);
            _currentID += 1;
            _indicators[_currentID].SetSelected(true);
        }
    }
}

public static class IndicatorExtension {
    public static void SetSelected(this Image image, bool selected) {
        if (selected) { 
            image.GetComponentInChildren<Text>().color = Color.red;
            image.transform.GetChild(0).gameObject.SetActive(true);
        }
        else {
            image.GetComponentInChildren<Text>().color = Color.black;
            image.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
