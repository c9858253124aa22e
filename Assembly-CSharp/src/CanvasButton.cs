/*
 * Adds no members; all its behaviour comes from OnClickCanvasButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasButton : OnClickCanvasButton
{
   
}
