/*
 * Credits panel with no changes to the base credits behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class Credits_Start_CS : Credits_CS
{
}
