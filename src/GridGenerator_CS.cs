/*
 * Declares inspector settings for a grid of lines: line and text prefabs, a container, the length
 * and height in squares and a left-centre anchor, plus lists for the lines and labels it creates.
 * Start is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridGenerator_CS : MonoBehaviour
{

    #region
    [SerializeField] private Transform linesContainer;
    [SerializeField] private GameObject linePref;
    [SerializeField] private GameObject textPref;
    List<LineRenderer> lines = new List<LineRenderer>();
    List<GameObject> texts = new List<GameObject>();
    private int verticalCounter;
    [Tooltip("how many squares the grid should be long.")]
    [SerializeField] private int desiredLenght;
    [Tooltip("how many squares the grid should be tall.")]
    [SerializeField] private int desiredHeight;
    [Tooltip("input a transform you want to use as the left point (centered in height) of the grid.")]
    [SerializeField] private Transform gridLeftCenter;
    [SerializeField] private bool generate;
    [SerializeField] private bool deleteAll;
    #endregion

    void Start()
    {
        
    }

}
